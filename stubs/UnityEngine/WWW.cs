// Stand-in for Unity's WWW (the engine is not available here): reads file:// URLs and http(s) on
// loopback; any other host fails at once with an error, as offline.
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public readonly string url;
		private byte[] m_bytes;
		private string m_error;
		private readonly Task task;

		public WWW(string url)
		{
			this.url = url;
			try {
				Uri uri = new Uri(url);
				if (uri.IsFile) {
					m_bytes = File.ReadAllBytes(uri.LocalPath);
				} else if (!uri.IsLoopback) {
					m_error = "Couldn't resolve host " + uri.Host + " (offline)";
				} else {
					task = Fetch(uri);
				}
			} catch (Exception e) {
				m_error = e.Message;
			}
		}

		private async Task Fetch(Uri uri)
		{
			try {
				HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false);
				m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				m_error = e.Message;
			}
		}

		public bool isDone { get { return task == null || task.IsCompleted; } }
		/// <summary>
		/// This stub reports only 0 while a loopback fetch runs and 1 once it is done, unlike
		/// Unity, which gives the fraction downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone && m_bytes != null ? m_bytes : new byte[0]; } }
		public string text { get { return isDone && m_bytes != null ? new TextAsset("", m_bytes).text : ""; } }

		public Texture2D texture
		{
			get
			{
				if (!isDone || m_bytes == null) return null;
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(m_bytes);
				return t;
			}
		}

		/// <summary>The stand-in's bundle format: a zip of Resources-style files.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || m_bytes == null || m_error != null) return null;
				try {
					using (ZipArchive zip = new ZipArchive(new MemoryStream(m_bytes), ZipArchiveMode.Read)) {
						AssetBundle bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(url) };
						foreach (ZipArchiveEntry e in zip.Entries) {
							if (e.Length == 0 && e.Name == "") continue;
							MemoryStream ms = new MemoryStream();
							using (Stream s = e.Open()) s.CopyTo(ms);
							Object asset = Resources.AssetFromBytes(e.FullName, ms.ToArray());
							if (asset != null) bundle.assets[Path.GetFileNameWithoutExtension(e.Name)] = asset;
						}
						return bundle;
					}
				} catch (InvalidDataException) {
					return null;
				}
			}
		}

		public void Dispose() { }
	}
}
