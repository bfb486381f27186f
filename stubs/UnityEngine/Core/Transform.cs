// Stand-in for the Unity engine: Transform hierarchy (local and world) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Self is defined here, while Unity's Space also has World.
	/// </summary>
	public enum Space { Self }

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_Position;
		internal Quaternion m_Rotation = Quaternion.identity;
		internal Vector3 m_Scale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static float Div(float a, float b) => b == 0f ? 0f : a / b;
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

		public Vector3 localPosition { get => m_Position; set => m_Position = value; }
		public Quaternion localRotation { get => m_Rotation; set => m_Rotation = value; }
		public Vector3 localScale { get => m_Scale; set => m_Scale = value; }
		public Vector3 localEulerAngles { get => m_Rotation.eulerAngles; set => m_Rotation = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => TransformPoint(Vector3.zero);
			set => m_Position = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => m_Parent == null ? m_Rotation : m_Parent.rotation * m_Rotation;
			set => m_Rotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => m_Parent == null ? m_Scale : Mul(m_Parent.lossyScale, m_Scale);

		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_Position + m_Rotation * Mul(m_Scale, p);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(m_Rotation) * (inParent - m_Position), m_Scale);
		}

		public Transform parent { get => m_Parent; set => SetParent(value, true); }
		public Transform root => m_Parent == null ? this : m_Parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				m_Scale = m_Parent == null ? scale : Div(scale, m_Parent.lossyScale);
			}
			if (was && !gameObject.activeInHierarchy) World.Deactivate(gameObject);
			else if (!was && gameObject.activeInHierarchy) World.Activate(gameObject);
		}
		internal void SetParentRaw(Transform p)
		{
			m_Parent?.children.Remove(this);
			m_Parent = p;
			p?.children.Add(this);
		}
		internal void CopyLocal(Transform from)
		{
			m_Position = from.m_Position;
			m_Rotation = from.m_Rotation;
			m_Scale = from.m_Scale;
			if (from is RectTransform a && this is RectTransform b)
			{
				b.sizeDelta = a.sizeDelta;
				b.pivot = a.pivot;
				b.anchorMin = a.anchorMin;
				b.anchorMax = a.anchorMax;
			}
		}

		/// <summary>
		/// Root transforms always report 0 here and SetSiblingIndex ignores them, while in Unity
		/// roots keep an order among the scene's roots that both methods read and change.
		/// </summary>
		public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.children.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			if (m_Parent == null) return;
			m_Parent.children.Remove(this);
			m_Parent.children.Insert(Mathf.Clamp(index, 0, m_Parent.children.Count), this);
		}
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public bool IsChildOf(Transform p) => this == p || (m_Parent != null && m_Parent.IsChildOf(p));

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
		}
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) m_Rotation = m_Rotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);

		// AddComponent<RectTransform> on a plain GameObject swaps its Transform for a RectTransform.
		internal RectTransform BecomeRect()
		{
			var rt = new RectTransform { gameObject = gameObject };
			rt.CopyLocal(this);
			int index = GetSiblingIndex();
			rt.SetParentRaw(m_Parent);
			SetParentRaw(null);
			rt.SetSiblingIndex(index);
			foreach (Transform c in children.ToArray()) c.SetParentRaw(rt);
			gameObject.components[0] = rt;
			return rt;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// This is read and written straight as the local x and y, ignoring anchors and the parent
		/// rect, while in Unity it matches localPosition only when the anchor reference point sits
		/// on the parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get => new Vector2(m_Position.x, m_Position.y);
			set => m_Position = new Vector3(value.x, value.y, m_Position.z);
		}
		public Vector3 anchoredPosition3D { get => m_Position; set => m_Position = value; }
		/// <summary>
		/// The size here comes from sizeDelta alone, while in Unity spread anchors add (anchorMax -
		/// anchorMin) times the parent's size, which both this and SetSizeWithCurrentAnchors leave
		/// out.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size;
			else sizeDelta.y = size;
		}

		// Bottom-left, top-left, top-right, bottom-right, in world space.
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}
}
