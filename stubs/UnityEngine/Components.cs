// Stand-in for the Unity engine (not rebuilt): the built-in components and assets. Nothing is rendered or simulated.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	// Physics is not simulated: the body only holds its state, and the moves set the transform.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public bool freezeRotation;
		public RigidbodyInterpolation interpolation;
		public RigidbodyConstraints constraints;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Unlike Unity, where reading material gives the renderer its own copy, this reads and
		/// sets the shared material itself.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Unity gives the filter its own copy of the mesh on first read; here mesh is simply the
		/// shared mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float[] layerCullDistances = new float[32];
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	// Legacy particles: Emit adds particles at the emitter.
	public struct Particle
	{
		public Vector3 position;
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minEmission, maxEmission, minSize, maxSize;
		List<Particle> list = new List<Particle>();

		public Particle[] particles { get { return list.ToArray(); } set { list = new List<Particle>(value); } }

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				list.Add(new Particle { position = transform.position });
		}
	}
	public class MeshParticleEmitter : ParticleEmitter { }

	public class ParticleRenderer : Renderer
	{
		public Rect[] uvTiles;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];

		internal static Mesh Cube()
		{
			Mesh m = new Mesh { name = "Cube" };
			List<Vector3> v = new List<Vector3>();
			for (int i = 0; i < 8; i++)
				v.Add(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
			m.vertices = v.ToArray();
			return m;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material(Shader shader) { }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object { }

	public class Texture2D : Object
	{
		public int width, height;
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Color.black;
		}

		// Nothing is rendered, so the screen reads back as the black the texture starts with.
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		// A real PNG of the pixels: 8-bit RGBA, rows from the top.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					foreach (float f in new[] { c.r, c.g, c.b, c.a })
						raw.WriteByte((byte)Math.Round(Mathf.Clamp01(f) * 255));
				}
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				raw.WriteTo(z);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] b = new byte[12 + data.Length];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++)
				b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent() : this(string.Empty) { }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string styleName) { }

		// No fonts here: each character is taken as half the font size wide.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			string[] lines = (content.text ?? string.Empty).Split('\n');
			int widest = 0;
			foreach (string line in lines)
				widest = Math.Max(widest, line.Length);
			return new Vector2(widest * size * 0.5f, lines.Length * (size + 3));
		}
	}

	public class GUISkin
	{
		public GUIStyle GetStyle(string styleName) { return new GUIStyle(styleName); }
	}

	// Immediate-mode GUI: what is drawn is kept as text; a button is clicked when the mouse was
	// released inside it this frame (GUI y runs down from the top).
	public static class GUI
	{
		internal static List<string> texts = new List<string>();
		internal static int pass;
		public static GUISkin skin = new GUISkin();

		public static void Label(Rect position, string text, GUIStyle style)
		{
			if (pass == 1)
				texts.Add(text);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Label(position, text, style);
			Vector3 m = Input.mousePosition;
			return pass == 1 && Input.mouseUp && position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static void Box(Rect position, GUIContent content) { }
	}
}
