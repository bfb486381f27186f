// Stand-in for UnityEngine Shader, Material, Texture, Texture2D, Sprite: named property values, no GPU.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Materials keep per-name colors, textures and texture offsets in dictionaries, which the copy
	/// constructor clones.
	/// </summary>
	public class Shader : Object
	{
		/// <summary>
		/// Never null here, unlike Unity, which returns null for an unknown shader name.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }

		public void SetColor(string name, Color value) => m_Colors[name] = value;
		public Color GetColor(string name) => m_Colors.TryGetValue(name, out var c) ? c : new Color(0, 0, 0, 0);
		public void SetTexture(string name, Texture value) => m_Textures[name] = value;
		public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out var t) ? t : null;
		public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;
		public Vector2 GetTextureOffset(string name) => m_Offsets.TryGetValue(name, out var o) ? o : new Vector2(0, 0);
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object { }
}
