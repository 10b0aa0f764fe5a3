// Stand-in for Unity's rendering types (UnityEngine): renderers, particles, textures, sprites, materials; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		// One material per renderer: sharedMaterial and material are the same object here.
		public Material sharedMaterial { get; set; }
		/// <summary>
		/// A change made through material therefore shows on every renderer sharing it, where Unity
		/// gives each renderer its own copy on first access; an unset material gets a new one with
		/// a null shader.
		/// </summary>
		public Material material { get => sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); set => sharedMaterial = value; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public Bounds bounds
		{
			get
			{
				// Centred on the transform position whatever the sprite pivot, with rotation
				// ignored, where Unity's bounds follow the pivot and the rotated sprite.
				Vector2 s = sprite == null ? Vector2.zero : sprite.rect.size / sprite.pixelsPerUnit;
				return new Bounds(transform.position, Vector3.Scale(s, transform.lossyScale));
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] _Positions = new Vector3[0];
		public int positionCount
		{
			get => _Positions.Length;
			set { var a = new Vector3[value]; Array.Copy(_Positions, a, Math.Min(value, _Positions.Length)); _Positions = a; }
		}
		public void SetPosition(int index, Vector3 position) => _Positions[index] = position;
	}

	// A MonoBehaviour here so that it gets OnEnable/OnDisable: it plays on activation, as Unity's playOnAwake does.
	public class ParticleSystem : MonoBehaviour
	{
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		bool _Playing;
		float _StartTime;

		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { _Playing = false; }

		public bool isPlaying => _Playing && (loop || Time.time - _StartTime < duration);
		/// <summary>
		/// withChildren is ignored and no particles exist, so alive means playing, where Unity
		/// stays alive until emitted particles die.
		/// </summary>
		public bool IsAlive(bool withChildren = true) => isPlaying;
		public void Play(bool withChildren = true) { _Playing = true; _StartTime = Time.time; }
		public void Stop(bool withChildren = true) { _Playing = false; }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
		public Color color { get; set; } = Color.white;
		public Font font { get; set; }
	}


	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, where Unity returns null for a shader it can't find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		Dictionary<string, object> _Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; _Props = new Dictionary<string, object>(source._Props); }
		public Shader shader { get; set; }

		T Get<T>(string key) => _Props.TryGetValue(key, out var v) ? (T)v : default(T);
		public Texture mainTexture { get => Get<Texture>("_MainTex"); set => _Props["_MainTex"] = value; }
		public Color color { get => _Props.ContainsKey("_Color") ? Get<Color>("_Color") : Color.white; set => _Props["_Color"] = value; }
		public Vector2 GetTextureOffset(string name) => Get<Vector2>(name + "_ST.offset");
		public void SetTextureOffset(string name, Vector2 value) => _Props[name + "_ST.offset"] = value;
		public void SetColor(string name, Color value) => _Props[name] = value;
	}

	public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] _Pixels;
		public TextureFormat format { get; }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			base.width = width;
			base.height = height;
			this.format = format;
			_Pixels = new Color32[width * height];
		}

		public Color GetPixel(int x, int y) => _Pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) _Pixels[y * width + x] = color; }
		public void Apply(bool updateMipmaps = true) { }

		// Reads from the screen, which is blank (opaque black) here.
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.black);
		}

		// A real PNG (8-bit RGBA); rows are written top first, Unity's row 0 being the bottom.
		public byte[] EncodeToPNG()
		{
			var raw = new byte[(width * 4 + 1) * height];
			int i = 0;
			for (int y = height - 1; y >= 0; y--)
			{
				raw[i++] = 0;
				for (int x = 0; x < width; x++)
				{
					Color32 c = _Pixels[y * width + x];
					raw[i++] = c.r; raw[i++] = c.g; raw[i++] = c.b; raw[i++] = c.a;
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			BigEndian(ihdr, 0, (uint)width);
			BigEndian(ihdr, 4, (uint)height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BigEndian(b, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
	}
}
