// Stand-in for UnityEngine renderers (Renderer, MeshRenderer, SpriteRenderer, LineRenderer, TrailRenderer, TextMesh): state only, no drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		[SerializeField] Material m_Material;
		[NonSerialized] bool m_Own;

		public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Own = false; } }

		// Like Unity: the first read instantiates a copy of the shared material that this renderer owns from then on.
		// A renderer without any material gets a fresh default one (as a primitive would have).
		public Material material
		{
			get
			{
				if (!m_Own)
				{
					m_Material = m_Material != null ? new Material(m_Material) { name = m_Material.name + " (Instance)" } : new Material(Shader.Find("Standard")) { name = "Default-Material (Instance)" };
					m_Own = true;
				}
				return m_Material;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };
		public Color startColor = Color.white, endColor = Color.white;

		public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, Math.Max(0, value)); }
		public void SetVertexCount(int count) => positionCount = count;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index) => m_Positions[index];
	}

	public class TrailRenderer : Renderer
	{
		[NonSerialized] List<Vector3> m_Points;
		List<Vector3> points => m_Points ??= new List<Vector3>();

		public void Clear() => points.Clear();
	}

	public class TextMesh : Component
	{
		public Color color = Color.white;
	}

	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
	}
}
