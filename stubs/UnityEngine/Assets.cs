// Stand-in for Unity's asset types (the engine is not available here): materials, textures, text and
// audio clips hold their data; art and sound are blank placeholders.
using System;
using System.Text;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Keeps the bytes; reads a PNG's size from its header.</summary>
		public bool LoadImage(byte[] data)
		{
			bytes = data;
			if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return true;
		}

		internal byte[] bytes;
	}

	public class TextAsset : Object
	{
		private readonly byte[] m_bytes;

		public TextAsset() { m_bytes = new byte[0]; }
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }

		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	/// <summary>Length from a WAV header when the file has one; a blank placeholder counts as one second.</summary>
	public class AudioClip : Object
	{
		public int frequency = 44100;
		public int channels = 1;
		public int samples = 44100;

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		internal static AudioClip FromBytes(string name, byte[] data)
		{
			AudioClip clip = new AudioClip { name = name };
			if (data.Length >= 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF") {
				clip.channels = BitConverter.ToInt16(data, 22);
				clip.frequency = BitConverter.ToInt32(data, 24);
				int bits = BitConverter.ToInt16(data, 34);
				int dataSize = BitConverter.ToInt32(data, 40);
				int frame = Math.Max(1, clip.channels * bits / 8);
				clip.samples = dataSize / frame;
			}
			return clip;
		}
	}

	/// <summary>A bundle of named assets read from a folder-like archive: here, the Resources-style files in a zip.</summary>
	public class AssetBundle : Object
	{
		internal System.Collections.Generic.Dictionary<string, Object> assets = new System.Collections.Generic.Dictionary<string, Object>();

		public Object mainAsset { get { foreach (Object o in assets.Values) return o; return null; } }
		public Object Load(string name) { Object o; return assets.TryGetValue(name, out o) ? o : null; }
		public Object Load(string name, Type type) { Object o = Load(name); return o != null && type.IsInstanceOfType(o) ? o : null; }
		public bool Contains(string name) { return assets.ContainsKey(name); }
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }
	}
}
