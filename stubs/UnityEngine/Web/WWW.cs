// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): HTTP GET, or POST when data is given; a coroutine may yield it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly HttpWork m_Work;
		readonly string m_Url;
		Texture2D m_Texture;
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			m_Work = HttpWork.Start(postData == null ? "GET" : "POST", url, postData, headers, 0);
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Work.Done; } }
		/// <summary>
		/// Progress jumps straight from 0 to 1 when the work finishes, unlike Unity, where progress
		/// and uploadProgress report fractions while the transfer runs.
		/// </summary>
		public float progress { get { return m_Work.Done ? 1f : 0f; } }
		public float uploadProgress { get { return m_Work.Done ? 1f : 0f; } }
		/// <summary>
		/// This stays 0 until the download is done, whereas Unity counts bytes as they arrive.
		/// </summary>
		public int bytesDownloaded { get { return m_Work.Done && m_Work.Bytes != null ? m_Work.Bytes.Length : 0; } }

		public override bool keepWaiting { get { return !m_Work.Done; } }

		void NotYet(string what)
		{
			if (!m_Work.Done)
				throw new UnityException("WWW." + what + " cannot be read before the download is done");
		}

		public string error { get { return m_Work.Done ? m_Work.Error : null; } }

		public byte[] bytes
		{
			get
			{
				NotYet("bytes");
				return m_Work.Bytes ?? new byte[0];
			}
		}

		public string text
		{
			get
			{
				NotYet("text");
				byte[] b = m_Work.Bytes;
				if (b == null) return "";
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_Work.Done ? new Dictionary<string, string>(m_Work.ResponseHeaders) : new Dictionary<string, string>(); }
		}

		// the picture itself is not decoded: a blank placeholder texture stands for it
		public Texture2D texture
		{
			get
			{
				NotYet("texture");
				if (m_Texture == null)
				{
					m_Texture = (Texture2D)AssetFiles.Placeholder(typeof(Texture2D), Path.GetFileNameWithoutExtension(new Uri(m_Url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(m_Url).AbsolutePath : m_Url));
				}
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				NotYet("assetBundle");
				if (m_Bundle == null && m_Work.Error == null && m_Work.Bytes != null)
					m_Bundle = AssetBundle.LoadFromMemory(m_Work.Bytes);
				return m_Bundle;
			}
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }

		public void Dispose()
		{
			if (!m_Work.Done)
				m_Work.Abort();
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> m_Files = new List<Tuple<string, byte[], string, string>>();
		readonly string m_Boundary = "----unity-form-" + Guid.NewGuid().ToString("N").Substring(0, 16);

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		internal string ContentType
		{
			get { return m_Files.Count > 0 ? "multipart/form-data; boundary=" + m_Boundary : "application/x-www-form-urlencoded"; }
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", ContentType } }; }
		}

		public byte[] data
		{
			get
			{
				if (m_Files.Count == 0)
				{
					StringBuilder sb = new StringBuilder();
					foreach (KeyValuePair<string, string> f in m_Fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				void W(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					W("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
					W(f.Value + "\r\n");
				}
				foreach (Tuple<string, byte[], string, string> f in m_Files)
				{
					W("--" + m_Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
					ms.Write(f.Item2, 0, f.Item2.Length);
					W("\r\n");
				}
				W("--" + m_Boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
