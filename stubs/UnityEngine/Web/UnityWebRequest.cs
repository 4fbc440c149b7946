// Stand-in for the Unity engine (UnityEngine.Networking): UnityWebRequest doing real HTTP, its handlers and async operation.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] m_Data;
		public byte[] data { get { return m_Data; } }
		public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
		public bool isDone { get; internal set; }
		public void Dispose() { }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UploadHandler : IDisposable
	{
		internal byte[] m_Data;
		public byte[] data { get { return m_Data; } }
		public string contentType { get; set; }
		public void Dispose() { }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { m_Data = data; }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest m_Request;
		public UnityWebRequest webRequest { get { return m_Request; } }

		internal override bool Step()
		{
			return m_Request.Poll();
		}
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";
		public const string kHttpVerbPUT = "PUT";
		public const string kHttpVerbDELETE = "DELETE";
		public const string kHttpVerbHEAD = "HEAD";

		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		HttpWork m_Work;
		bool m_Finished;

		public UnityWebRequest() { }

		public UnityWebRequest(string url) { this.url = url; }

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public int timeout { get; set; }
		public bool chunkedTransfer { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public bool disposeDownloadHandlerOnDispose { get; set; } = true;
		public bool disposeUploadHandlerOnDispose { get; set; } = true;

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
			r.uploadHandler.contentType = formData.ContentType;
			return r;
		}

		public static UnityWebRequest Put(string uri, byte[] bodyData)
		{
			UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
			r.uploadHandler.contentType = "application/octet-stream";
			return r;
		}

		public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? "")); }

		public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }

		public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

		public string GetRequestHeader(string name)
		{
			string v;
			return m_Headers.TryGetValue(name, out v) ? v : null;
		}

		public string GetResponseHeader(string name)
		{
			string v;
			return m_Work != null && m_Work.Done && m_Work.ResponseHeaders.TryGetValue(name, out v) ? v : null;
		}

		public Dictionary<string, string> GetResponseHeaders()
		{
			return m_Work != null && m_Work.Done ? new Dictionary<string, string>(m_Work.ResponseHeaders) : null;
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			if (m_Work != null)
				throw new InvalidOperationException("UnityWebRequest has already been sent");
			Dictionary<string, string> headers = new Dictionary<string, string>(m_Headers, StringComparer.OrdinalIgnoreCase);
			byte[] body = uploadHandler != null ? uploadHandler.m_Data : null;
			if (body != null && !headers.ContainsKey("Content-Type") && uploadHandler.contentType != null)
				headers["Content-Type"] = uploadHandler.contentType;
			m_Work = HttpWork.Start(method, url, body, headers, timeout);
			UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { m_Request = this };
			op.Begin();
			return op;
		}

		[Obsolete("use SendWebRequest")]
		public AsyncOperation Send() { return SendWebRequest(); }

		internal bool Poll()
		{
			if (m_Work == null || !m_Work.Done)
				return false;
			if (!m_Finished)
			{
				m_Finished = true;
				if (downloadHandler != null)
				{
					downloadHandler.m_Data = m_Work.Bytes;
					downloadHandler.isDone = true;
				}
			}
			return true;
		}

		public bool isDone { get { return Poll(); } }
		public bool isNetworkError { get { return isDone && m_Work.NetworkError; } }
		public bool isHttpError { get { return isDone && !m_Work.NetworkError && m_Work.ResponseCode >= 400; } }
		public string error { get { return isDone ? m_Work.Error : null; } }
		public long responseCode { get { return isDone ? m_Work.ResponseCode : -1; } }
		/// <summary>
		/// Progress here is only 0 before the request is done and 1 after, and downloadedBytes
		/// likewise stays 0 until then. Unity reports partial values as data arrives.
		/// </summary>
		public float downloadProgress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public ulong downloadedBytes { get { return isDone && m_Work.Bytes != null ? (ulong)m_Work.Bytes.Length : 0ul; } }

		public void Abort()
		{
			if (m_Work != null)
				m_Work.Abort();
		}

		/// <summary>
		/// Unlike Unity, disposing here never disposes the handlers, whatever
		/// disposeDownloadHandlerOnDispose and disposeUploadHandlerOnDispose are set to; it only
		/// aborts an unfinished request.
		/// </summary>
		public void Dispose()
		{
			if (m_Work != null && !m_Work.Done)
				m_Work.Abort();
		}

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }
	}
}
