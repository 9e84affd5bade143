// Stand-ins for Unity 4's rendering types. Nothing is drawn: they hold the state the game sets
// and reads (enabled, material colour, textures, line points), and the Camera's projection is a
// plain perspective one, so screen and world points convert the same way every run.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; foreach (KeyValuePair<string, object> p in source.properties) properties[p.Key] = p.Value; }

		public void SetColor(string propertyName, Color c) { properties[propertyName] = c; }
		public Color GetColor(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetFloat(string propertyName, float f) { properties[propertyName] = f; }
		public float GetFloat(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (float)v : 0f; }
		public void SetTexture(string propertyName, Texture t) { properties[propertyName] = t; }
		public Texture GetTexture(string propertyName) { object v; return properties.TryGetValue(propertyName, out v) ? (Texture)v : null; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		/// <summary>Stand-in extra: the bytes that LoadImage was given (an image file's content).</summary>
		public byte[] imageBytes { get; private set; }

		public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public void Apply() { }
		public void Resize(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

		/// <summary>Takes a PNG or a JPEG, known by its signature, with the size that its header gives
		/// (a PNG's IHDR, a JPEG's start-of-frame segment); other bytes are refused.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G' && data[4] == 13 && data[5] == 10 && data[6] == 26 && data[7] == 10)
				return Take(data, BigEndian(data, 16, 4), BigEndian(data, 20, 4));
			if (data.Length < 3 || data[0] != 0xFF || data[1] != 0xD8) return false;
			// JPEG segments: FF, a marker, a two-byte length; a start of frame (C0..CF, less DHT C4, JPG C8
			// and DAC CC) holds the height, then the width.
			for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
			{
				int marker = data[i + 1];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					return Take(data, BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
			}
			return false;
		}

		bool Take(byte[] data, int width, int height)
		{
			imageBytes = data;
			Resize(width, height);
			return true;
		}

		static int BigEndian(byte[] data, int at, int count)
		{
			int v = 0;
			for (int i = 0; i < count; i++) v = v << 8 | data[at + i];
			return v;
		}
	}

	public class Renderer : Component
	{

		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material((Shader)null);
		/// <summary>The world box of a unit cube under the transform: a mesh's size is its object's scale.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.position, Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f)));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		/// <summary>Stand-in extra: the line's points as the game set them.</summary>
		public readonly List<Vector3> positions = new List<Vector3>();
		public float startWidth { get; private set; }
		public float endWidth { get; private set; }
		public Color startColor { get; private set; }
		public Color endColor { get; private set; }

		public void SetVertexCount(int count) { while (positions.Count < count) positions.Add(Vector3.zero); if (positions.Count > count) positions.RemoveRange(count, positions.Count - count); }
		public void SetPosition(int index, Vector3 position) { if (index >= positions.Count) SetVertexCount(index + 1); positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class Projector : Behaviour
	{
		public Material material { get; set; }
		public float orthographicSize { get; set; }
		public bool orthographic { get; set; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float HalfHeight(float depthAlong) { return orthographic ? orthographicSize : depthAlong * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			Vector3 s = transform.lossyScale;
			p = Vector3.Scale(p, s);
			float hh = HalfHeight(p.z), hw = hh * aspect;
			if (hh == 0f) return new Vector3(0.5f, 0.5f, p.z);
			return new Vector3(0.5f + p.x / (2f * hw), 0.5f + p.y / (2f * hh), p.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeight(position.z), hw = hh * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>Stand-in extra: the start puts a prefab in place of the game's resource folder. It is
		/// kept out of the scene, inactive, and Instantiate gives active copies, as Unity's prefabs do.</summary>
		public static void Add(string path, GameObject prefab)
		{
			prefab.SetActive(false);
			prefab.isAsset = true;
			Engine.liveObjects.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static Object Load(string path) { GameObject p; return prefabs.TryGetValue(path, out p) ? p : null; }
	}
}
