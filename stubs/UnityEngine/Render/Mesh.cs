// Stand-in for UnityEngine Mesh and MeshFilter: vertex data with real bounds and normals.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		int[] m_Triangles = new int[0];

		public Bounds bounds { get; set; }
		public int vertexCount => m_Vertices.Length;
		// Getters return copies, as Unity's do; setting vertices or triangles recalculates the bounds.
		public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public int[] triangles { get => (int[])m_Triangles.Clone(); set { m_Triangles = (int[])value.Clone(); RecalculateBounds(); } }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = m_Vertices[0], max = m_Vertices[0];
			foreach (var v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex normal is the normalized sum of the (area-weighted) normals of the triangles that use it.
		public void RecalculateNormals()
		{
			var n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		internal Mesh Copy() => new Mesh { name = name + " Instance", m_Vertices = m_Vertices, m_Triangles = m_Triangles, m_Normals = m_Normals, bounds = bounds };
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		[NonSerialized] bool m_Own;

		public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Own = false; } }

		// Like Unity: the first read gives this filter its own copy of the shared mesh; assigning a mesh makes it the one in use.
		public Mesh mesh
		{
			get
			{
				if (!m_Own) { m_Mesh = m_Mesh != null ? m_Mesh.Copy() : new Mesh(); m_Own = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_Own = true; }
		}
	}
}
