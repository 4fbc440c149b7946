// Stand-in for the Unity engine (the player's HTTP): one request run on HttpClient in the background; WWW and
// UnityWebRequest read its result when the frame loop sees it done. file:// addresses read the local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Internal
{
	internal sealed class HttpWork
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }) { Timeout = Timeout.InfiniteTimeSpan };

		volatile bool m_Done;
		internal byte[] Bytes;
		internal string Error;
		internal long ResponseCode;
		internal bool NetworkError;
		internal Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();

		internal bool Done { get { return m_Done; } }

		internal static HttpWork Start(string method, string url, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
		{
			HttpWork w = new HttpWork();
			if (timeoutSeconds > 0)
				w.m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
			Task.Run(() => w.Run(method, url, body, headers));
			return w;
		}

		internal void Abort()
		{
			m_Cancel.Cancel();
		}

		async Task Run(string method, string url, byte[] body, IDictionary<string, string> headers)
		{
			try
			{
				if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = Uri.UnescapeDataString(url.Substring(7));
					if (File.Exists(path))
					{
						Bytes = File.ReadAllBytes(path);
						ResponseCode = 0;
					}
					else
					{
						Error = "Couldn't open file " + path;
						NetworkError = true;
					}
					return;
				}
				using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
				{
					string contentType = null;
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
						{
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
								contentType = h.Value;
							else if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value))
								Debug.LogWarning("HTTP header not sent: " + h.Key);
						}
					if (body != null)
					{
						req.Content = new ByteArrayContent(body);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage resp = await s_Client.SendAsync(req, m_Cancel.Token).ConfigureAwait(false))
					{
						ResponseCode = (long)resp.StatusCode;
						foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers)
							ResponseHeaders[h.Key] = string.Join(", ", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers)
							ResponseHeaders[h.Key] = string.Join(", ", h.Value);
						Bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!resp.IsSuccessStatusCode)
							Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
			}
			catch (OperationCanceledException)
			{
				// Abort cancels the same token that the timeout does, so an aborted request also
				// reports "Request timeout" here, while Unity reports "Request aborted".
				Error = "Request timeout";
				NetworkError = true;
			}
			catch (Exception e)
			{
				Error = e.InnerException != null ? e.InnerException.Message : e.Message;
				NetworkError = true;
			}
			finally
			{
				m_Done = true;
			}
		}
	}
}
