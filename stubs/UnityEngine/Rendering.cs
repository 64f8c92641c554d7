// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures and
// TextMesh. Nothing is drawn; they keep the values the game sets and count as shapes or text.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Shows a shape with its materials; the first access to material(s) makes this renderer's own copies, as in Unity.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool receiveShadows = true;
		private Material[] m_Materials = new Material[0];
		private bool m_Shared;

		internal override bool IsOn { get { return enabled; } }
		internal override bool IsScreenShape { get { return true; } }

		public Material material
		{
			get { return Own()[0]; }
			set { m_Materials = new[] { value }; m_Shared = false; }
		}
		public Material[] materials
		{
			get { return (Material[])Own().Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_Shared = false; }
		}

		private Material[] Own()
		{
			if (m_Materials.Length == 0) { m_Materials = new[] { new Material((Shader)null) }; m_Shared = false; }
			if (m_Shared)
			{
				for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
				m_Shared = false;
			}
			return m_Materials;
		}

		internal override void CopyFrom(Component src)
		{
			Renderer r = (Renderer)src;
			enabled = r.enabled; receiveShadows = r.receiveShadows;
			m_Materials = (Material[])r.m_Materials.Clone();
			m_Shared = true;
		}
	}

	/// <summary>The renderer of a mesh.</summary>
	public class MeshRenderer : Renderer { }

	/// <summary>A shader and its named colours and texture offsets.</summary>
	public class Material : Object
	{
		private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; m_Name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader; mainTexture = source.mainTexture; m_Name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

		internal override Object CloneAsset() { return new Material(this); }
	}

	/// <summary>A shader, known by name only.</summary>
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>The shader of that name (every name is known here).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Shaders.TryGetValue(name, out s)) s_Shaders[name] = s = new Shader { m_Name = name };
			return s;
		}
	}

	/// <summary>An image: its size only.</summary>
	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	/// <summary>A 2D image of a given size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
	}

	/// <summary>3D text: shows its text on screen.</summary>
	public class TextMesh : Component
	{
		public string text = "";
		internal override string ScreenText { get { return text; } }
		internal override void CopyFrom(Component src) { text = ((TextMesh)src).text; }
	}

	/// <summary>Scene lighting settings.</summary>
	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
