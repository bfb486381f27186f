// Stand-in for Unity UI layout (Horizontal/Vertical/GridLayoutGroup, LayoutRebuilder): really places the active child RectTransforms.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : EventSystems.UIBehaviour
	{
		public TextAnchor childAlignment;
		int m_Key;

		// Alignment as fractions measured from the top-left corner: 0, 0.5 or 1.
		protected float AlignX => (int)childAlignment % 3 * 0.5f;
		protected float AlignY => (int)childAlignment / 3 * 0.5f;

		protected abstract void Place(List<RectTransform> children, Vector2 size);
		protected abstract int SettingsKey();

		List<RectTransform> ActiveChildren()
		{
			var list = new List<RectTransform>();
			for (int i = 0; i < transform.childCount; i++)
				if (transform.GetChild(i) is RectTransform rt && rt.gameObject.activeSelf) list.Add(rt);
			return list;
		}

		internal void Rebuild()
		{
			var rt = transform as RectTransform;
			if (rt == null) return;
			Place(ActiveChildren(), rt.rect.size);
			m_Key = Key();
		}

		// What Unity would mark the layout dirty for: own size/pivot, the set of active children and their sizes, settings.
		int Key()
		{
			var rt = (RectTransform)transform;
			var h = new HashCode();
			h.Add(rt.rect.size); h.Add(rt.pivot); h.Add(childAlignment); h.Add(SettingsKey());
			foreach (var c in ActiveChildren()) { h.Add(c.GetInstanceID()); h.Add(c.rect.size); h.Add(c.pivot); }
			return h.ToHashCode();
		}

		// Unity rebuilds dirty layouts before drawing each frame.
		void LateUpdate()
		{
			if (transform is RectTransform && Key() != m_Key) Rebuild();
		}

		protected static float Size(RectTransform rt, int axis) => axis == 0 ? rt.rect.width : rt.rect.height;
		protected static void SetSize(RectTransform rt, int axis, float size) =>
			rt.SetSizeWithCurrentAnchors(axis == 0 ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical, size);

		// Puts the child's top-left corner at (x right, y down) from the top-left corner of this rect.
		protected void Put(RectTransform child, float x, float y)
		{
			Rect r = ((RectTransform)transform).rect;
			child.anchoredPosition = new Vector2(r.xMin + x + child.pivot.x * child.rect.width, r.yMax - y - (1f - child.pivot.y) * child.rect.height);
		}
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth = true, childControlHeight = true;
		protected abstract bool vertical { get; }

		protected override int SettingsKey() => HashCode.Combine(spacing, childForceExpandWidth, childForceExpandHeight, childControlWidth, childControlHeight);

		// Children keep their own sizes, except that a controlled and force-expanded axis is stretched to fill
		// (equal shares along the row/column, full size across). Spare space along the row goes to the slots
		// when force-expanded, else the row is placed by childAlignment.
		protected override void Place(List<RectTransform> children, Vector2 size)
		{
			int n = children.Count;
			if (n == 0) return;
			int main = vertical ? 1 : 0, cross = 1 - main;
			bool expandMain = vertical ? childForceExpandHeight : childForceExpandWidth;
			bool expandCross = vertical ? childForceExpandWidth : childForceExpandHeight;
			bool controlMain = vertical ? childControlHeight : childControlWidth;
			bool controlCross = vertical ? childControlWidth : childControlHeight;
			float alignMain = vertical ? AlignY : AlignX, alignCross = vertical ? AlignX : AlignY;

			float total = spacing * (n - 1);
			foreach (var c in children)
			{
				if (controlMain && expandMain) SetSize(c, main, (size[main] - spacing * (n - 1)) / n);
				if (controlCross && expandCross) SetSize(c, cross, size[cross]);
				total += Size(c, main);
			}
			float free = size[main] - total;
			float extra = expandMain && free > 0 ? free / n : 0f;
			float pos = expandMain && free > 0 ? 0f : free * alignMain;
			foreach (var c in children)
			{
				float len = Size(c, main);
				float along = pos + extra * alignMain, across = (size[cross] - Size(c, cross)) * alignCross;
				if (vertical) Put(c, across, along); else Put(c, along, across);
				pos += len + extra + spacing;
			}
		}
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override bool vertical => false;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
		protected override bool vertical => true;
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;
		public Constraint constraint;
		public int constraintCount = 2;

		protected override int SettingsKey() => HashCode.Combine(cellSize, spacing, constraint, constraintCount);

		// Fills rows left to right from the top; every child is sized to cellSize; the block is placed by childAlignment.
		protected override void Place(List<RectTransform> children, Vector2 size)
		{
			int n = children.Count;
			if (n == 0) return;
			int cols = constraint == Constraint.FixedColumnCount ? constraintCount
				: constraint == Constraint.FixedRowCount ? (n + constraintCount - 1) / Math.Max(1, constraintCount)
				: (int)Math.Floor((size.x + spacing.x + 0.001f) / (cellSize.x + spacing.x));
			cols = Math.Clamp(cols, 1, n);
			int rows = (n + cols - 1) / cols;
			float blockW = cols * cellSize.x + (cols - 1) * spacing.x, blockH = rows * cellSize.y + (rows - 1) * spacing.y;
			float x0 = (size.x - blockW) * AlignX, y0 = (size.y - blockH) * AlignY;
			for (int i = 0; i < n; i++)
			{
				SetSize(children[i], 0, cellSize.x);
				SetSize(children[i], 1, cellSize.y);
				Put(children[i], x0 + i % cols * (cellSize.x + spacing.x), y0 + i / cols * (cellSize.y + spacing.y));
			}
		}
	}

	public class LayoutRebuilder
	{
		// Lays out every active layout group in the hierarchy under (and including) layoutRoot, parents first.
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
		{
			foreach (var g in layoutRoot.GetComponentsInChildren<LayoutGroup>())
				if (g.isActiveAndEnabled) g.Rebuild();
		}
	}
}
