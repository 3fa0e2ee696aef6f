// Stands in for the Unity engine's assets and built-in components (textures, materials, meshes, audio,
// particles, renderers, camera, light) and for Resources.Load. No renderer: they keep what is set on them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture { }
	public class Font : Object { }

	public class AudioClip : Object
	{
		/// <summary>Seconds a non-looping play lasts (0 for a blank clip).</summary>
		public float length { get; set; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { using (StreamReader r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return r.ReadToEnd(); } }
	}

	public class Material : Object
	{
		internal Renderer owner;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

		internal override Object CloneAsset()
		{
			Material m = (Material)base.CloneAsset();
			m.textures = new Dictionary<string, Texture>(textures);
			m.colors = new Dictionary<string, Color>(colors);
			m.offsets = new Dictionary<string, Vector2>(offsets);
			m.owner = null;
			return m;
		}
	}

	public class Mesh : Object
	{
		internal MeshFilter owner;
		Vector3[] verts = new Vector3[0];

		/// <summary>A copy of the vertices, as Unity hands out.</summary>
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public int[] triangles { get; set; }
		public Vector3[] normals { get; set; }

		internal override Object CloneAsset()
		{
			Mesh m = (Mesh)base.CloneAsset();
			m.owner = null;
			return m;
		}
	}

	public class MeshFilter : Component
	{
		Mesh shared;

		/// <summary>The filter's own copy of its mesh, made on first use as in Unity, so edits leave the shared mesh alone.</summary>
		public Mesh mesh
		{
			get
			{
				if (shared != null && shared.owner != this)
				{
					shared = (Mesh)shared.CloneAsset();
					shared.name += " Instance";
					shared.owner = this;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public class Renderer : Component
	{
		Material shared;

		public bool enabled { get; set; } = true;
		/// <summary>Without a screen: an enabled renderer on an active object.</summary>
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		/// <summary>The renderer's own copy of its material, made on first use as in Unity.</summary>
		public Material material
		{
			get
			{
				if (shared != null && shared.owner != this)
				{
					shared = (Material)shared.CloneAsset();
					shared.name += " (Instance)";
					shared.owner = this;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
	}

	public class ParticleSystem : Component
	{
		public float startDelay { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float emissionRate { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class ParticleEmitter : Component
	{
		public float maxEmission { get; set; }
		public float minEmission { get; set; }
		public bool emit { get; set; }
	}

	public class Light : Behaviour
	{
		public float range { get; set; } = 10;
		public Color color { get; set; } = Color.white;
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera mainCamera
		{
			get { return EngineLoop.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return new Vector3((d.x / w + 1) * Screen.width / 2, (d.y / h + 1) * Screen.height / 2, d.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			return transform.position + new Vector3((position.x * 2 / Screen.width - 1) * w, (position.y * 2 / Screen.height - 1) * h, position.z);
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		/// <summary>True from Play until Stop/Pause, or until the clip's length has passed when not looping.</summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); } }

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
		}

		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	/// <summary>Loads from EngineLoop.ResourcesRoot (Assets/Resources): a TextAsset X is X.txt or X.bytes. No art
	/// ships, so a texture, audio clip or material asked for is a blank one named after the path.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, null); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string name = Path.GetFileName(path);
			string file = new[] { ".txt", ".bytes" }.Select(e => Path.Combine(EngineLoop.ResourcesRoot, path + e)).FirstOrDefault(File.Exists);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D { name = name, width = 4, height = 4 };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(Material)) return new Material { name = name };
			return null;
		}

		/// <summary>Unity frees the asset's memory and reloads it on next use; here there is nothing to free.</summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
