// Stand-in for the Unity engine: rendering, animation, particles and GUI are accepted and show nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { ARGB4444 = 2, RGB24 = 3, ARGB32 = 5, DXT5 = 12 }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class Shader : Object
	{
		/// <summary>
		/// Returns a new shader for any name, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { CopyPropertiesFromMaterial(source); shader = source.shader; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		/// <summary>A blank texture until one is set, as every drawn material has one.</summary>
		public Texture mainTexture
		{
			get { Texture t = GetTexture("_MainTex"); if (t == null) SetTexture("_MainTex", t = new Texture2D(8, 8)); return t; }
			set { SetTexture("_MainTex", value); }
		}
		public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName) || propertyName == "_Color" || propertyName == "_MainTex"; }
		public Color GetColor(string propertyName) { object v; return props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white; }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public Texture GetTexture(string propertyName) { object v; props.TryGetValue(propertyName, out v); return v as Texture; }
		public void SetTexture(string propertyName, Texture texture) { props[propertyName] = texture; }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (var p in mat.props) props[p.Key] = p.Value; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 8;
		public virtual int height { get; set; } = 8;
	}

	/// <summary>Pixels are kept (white when blank); PNG encoding is real, image decoding reads the size only.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		internal void Resize(int w, int h)
		{
			width = Math.Max(1, w); height = Math.Max(1, h);
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}
		/// <summary>Takes the size of a PNG image; other data leaves an 8x8 blank.</summary>
		internal void LoadImage(byte[] data)
		{
			bool png = data != null && data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			Resize(png ? data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19] : 8, png ? data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23] : 8);
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
		public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Out-of-range coordinates are always clamped to the edge. Unity follows the texture's
		/// wrap mode, which repeats by default.
		/// </summary>
		public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
		public Color GetPixelBilinear(float u, float v)
		{
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
			float fx = x - x0, fy = y - y0;
			return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
		}
		/// <summary>
		/// Does nothing, because pixels are read straight from the array. In Unity, Apply uploads
		/// the changes to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { Color32 c = pixels[y * width + x]; raw.Write(new[] { c.r, c.g, c.b, c.a }, 0, 4); }
			}
			byte[] data = raw.ToArray();
			var z = new MemoryStream();
			z.WriteByte(0x78); z.WriteByte(0x9C);
			using (var d = new DeflateStream(z, CompressionMode.Compress, true)) d.Write(data, 0, data.Length);
			uint a = 1, b = 0;
			foreach (byte x in data) { a = (a + x) % 65521; b = (b + a) % 65521; }
			WriteInt(z, b << 16 | a);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new MemoryStream();
			WriteInt(ihdr, (uint)width); WriteInt(ihdr, (uint)height);
			ihdr.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteInt(Stream s, uint v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, (uint)data.Length);
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in body) { crc ^= x; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			WriteInt(s, ~crc);
		}
	}

	public class Font : Object { }
	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called. Unity clears it when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		public Material material { get { return m_material ?? (m_material = new Material((Shader)null)); } set { m_material = value; } }
		/// <summary>
		/// The shared and per-renderer material are the same object here. Unity's material getter
		/// makes a per-renderer copy, so changing it does not touch sharedMaterial.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
		/// <summary>
		/// Built from the transform's position and lossy scale, as a unit box, rather than from any
		/// mesh as Unity does.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
	}
	public class AnimationState
	{
		public string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; set; }
	}
	/// <summary>Plays nothing: every named clip exists, one second long.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
				return s;
			}
		}
		public bool isPlaying { get; private set; }
		public bool Play(string animation) { this[animation].time = 0; isPlaying = true; return true; }
		public AnimationState PlayQueued(string animation, QueueMode queue) { isPlaying = true; return this[animation]; }
		public void Stop() { isPlaying = false; }
		public void Rewind() { foreach (var s in states.Values) s.time = 0; }
		public void Sample() { }
		public AnimationClip GetClip(string name) { return this[name].clip; }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
	}

	public static class GUI
	{
		public static string TextField(Rect position, string text, int maxLength) { return text; }
	}
}
