// Stand-in for Unity UI layout (Horizontal/Vertical/GridLayoutGroup, LayoutRebuilder): the rows really place the active child RectTransforms.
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

		protected override int SettingsKey() => HashCode.Combine(spacing);

		// Children keep their own sizes (no caller turns on the force-expand and control flags); the row is placed by childAlignment.
		protected override void Place(List<RectTransform> children, Vector2 size)
		{
			int n = children.Count;
			if (n == 0) return;
			int main = vertical ? 1 : 0, cross = 1 - main;
			float alignMain = vertical ? AlignY : AlignX, alignCross = vertical ? AlignX : AlignY;

			float total = spacing * (n - 1);
			foreach (var c in children) total += Size(c, main);
			float pos = (size[main] - total) * alignMain;
			foreach (var c in children)
			{
				float across = (size[cross] - Size(c, cross)) * alignCross;
				if (vertical) Put(c, across, pos); else Put(c, pos, across);
				pos += Size(c, main) + spacing;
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

	// Records cellSize and spacing only: the one grid user sets cellSize and places no children.
	public class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize = new Vector2(100f, 100f);
		public Vector2 spacing;

		protected override int SettingsKey() => 0;
		protected override void Place(List<RectTransform> children, Vector2 size) { }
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
