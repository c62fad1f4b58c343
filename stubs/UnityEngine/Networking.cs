// Stand-in for the Unity engine (UnityEngine.Networking.UnityWebRequest and its handlers): real HTTP through System.Net.Http, and file:// paths.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		WebJob m_Job;
		bool m_LengthSent, m_Completed, m_Aborted;
		ulong m_Downloaded;

		public string url { get; set; }
		public string method { get; set; } = "GET";
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		/// <summary>
		/// Starts false here, while Unity defaults it to true, so the download handler is disposed
		/// with the request only when this is set.
		/// </summary>
		public bool disposeDownloadHandlerOnDispose { get; set; }

		public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

		public AsyncOperation Send()
		{
			if (url == null || WebJob.LocalPath(url) == null && !Uri.IsWellFormedUriString(url, UriKind.Absolute)) throw new UriFormatException("Invalid URI: " + url);
			byte[] body = uploadHandler == null ? null : uploadHandler.data;
			m_Job = new WebJob();
			m_Job.Start(method, url, m_Headers, body, uploadHandler == null ? null : uploadHandler.contentType);
			return new AsyncOperation { m_IsDone = () => isDone };
		}

		// Hands what arrived to the download handler, on the game's thread.
		void Pump()
		{
			if (m_Job == null || m_Completed) return;
			if (m_Job.headersReady && !m_LengthSent)
			{
				m_LengthSent = true;
				if (downloadHandler != null && m_Job.contentLength >= 0) downloadHandler.Length(m_Job.contentLength);
			}
			bool finished = m_Job.finished;
			byte[] chunk;
			while (m_Job.chunks.TryDequeue(out chunk))
			{
				m_Downloaded += (ulong)chunk.Length;
				if (downloadHandler != null && !m_Aborted && !downloadHandler.Deliver(chunk)) Abort();
			}
			if (finished || m_Aborted)
			{
				m_Completed = true;
				if (downloadHandler != null) downloadHandler.Complete();
			}
		}

		/// <summary>
		/// Unity passes received data to the handler every frame on its own; here data reaches the
		/// handler only when isDone, isError or downloadedBytes is read.
		/// </summary>
		public bool isDone { get { Pump(); return m_Completed; } }
		public bool isError { get { Pump(); return m_Completed && error != null; } }
		public string error { get { return m_Aborted ? "Request aborted" : m_Job == null ? null : m_Job.error; } }
		public long responseCode { get { return m_Job == null ? -1 : m_Job.status; } }
		public ulong downloadedBytes { get { Pump(); return m_Downloaded; } }
		/// <summary>
		/// Jumps from 0 to the full body length once response headers arrive, rather than counting
		/// bytes as they go out, as Unity does.
		/// </summary>
		public ulong uploadedBytes { get { return m_Job != null && m_Job.headersReady && uploadHandler != null && uploadHandler.data != null ? (ulong)uploadHandler.data.Length : 0; } }
		public string GetResponseHeader(string name)
		{
			string v;
			return m_Job != null && m_Job.headersReady && m_Job.headers.TryGetValue(name, out v) ? v : null;
		}

		public void Abort()
		{
			if (m_Job == null || m_Aborted) return;
			m_Aborted = true;
			m_Job.Cancel();
		}

		public void Dispose()
		{
			if (m_Job != null && !m_Job.finished) m_Job.Cancel();
			if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
		}
	}

	public class DownloadHandler : IDisposable
	{
		public bool isDone { get; private set; }
		public byte[] data { get { return GetData(); } }
		public string text { get { return GetText(); } }

		protected virtual byte[] GetData() { return null; }
		protected virtual string GetText() { byte[] d = GetData(); return d == null ? null : Encoding.UTF8.GetString(d); }
		protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }
		protected virtual void ReceiveContentLength(int contentLength) { }
		protected virtual void CompleteContent() { }
		protected virtual float GetProgress() { return 0f; }
		public virtual void Dispose() { }

		internal virtual bool Deliver(byte[] chunk) { return ReceiveData(chunk, chunk.Length); }
		internal void Length(long contentLength) { ReceiveContentLength((int)contentLength); }
		internal void Complete() { if (isDone) return; isDone = true; CompleteContent(); }
	}

	public sealed class DownloadHandlerBuffer : DownloadHandler
	{
		readonly MemoryStream m_Stream = new MemoryStream();
		protected override byte[] GetData() { return m_Stream.ToArray(); }
		protected override bool ReceiveData(byte[] data, int dataLength) { m_Stream.Write(data, 0, dataLength); return true; }
	}

	public class DownloadHandlerScript : DownloadHandler
	{
		readonly byte[] m_Buffer;
		public DownloadHandlerScript() { }
		public DownloadHandlerScript(byte[] preallocatedBuffer) { m_Buffer = preallocatedBuffer; }

		// With a preallocated buffer the data arrives in that buffer, at most its length a call.
		internal override bool Deliver(byte[] chunk)
		{
			if (m_Buffer == null || m_Buffer.Length == 0) return ReceiveData(chunk, chunk.Length);
			for (int off = 0; off < chunk.Length; off += m_Buffer.Length)
			{
				int n = Math.Min(m_Buffer.Length, chunk.Length - off);
				Buffer.BlockCopy(chunk, off, m_Buffer, 0, n);
				if (!ReceiveData(m_Buffer, n)) return false;
			}
			return true;
		}
	}

	public class UploadHandler : IDisposable
	{
		public byte[] data { get; protected set; }
		public string contentType { get; set; }
		public virtual void Dispose() { }
	}

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}

	// One request on a worker thread; the game's thread takes the chunks as they arrive.
	internal sealed class WebJob
	{
		static readonly HttpClient s_Client = new HttpClient();
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		public readonly ConcurrentQueue<byte[]> chunks = new ConcurrentQueue<byte[]>();
		public readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public volatile bool headersReady, finished;
		public long status = -1, contentLength = -1;
		public string error, reason;

		// The local path of a file:// URL ("file:///" + an absolute path gives extra slashes), else null.
		public static string LocalPath(string url)
		{
			if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return null;
			string p = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
			return p.Length > 1 && p[1] == ':' ? p : "/" + p;
		}

		public void Cancel() { m_Cancel.Cancel(); }

		public void Start(string method, string url, Dictionary<string, string> requestHeaders, byte[] body, string contentType)
		{
			string path = LocalPath(url);
			if (path != null)
			{
				try { ReadFile(path); }
				catch (Exception e) { error = e.Message; }
				finally { headersReady = true; finished = true; }
				return;
			}
			var sent = new Dictionary<string, string>(requestHeaders);
			Task.Run(async () =>
			{
				try { await Fetch(method, url, sent, body, contentType); }
				catch (OperationCanceledException) { error = "Request aborted"; }
				catch (Exception e) { error = e.InnerException != null ? e.InnerException.Message : e.Message; }
				finally { headersReady = true; finished = true; }
			});
		}

		void ReadFile(string path)
		{
			if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
			byte[] all = File.ReadAllBytes(path);
			status = 200;
			contentLength = all.Length;
			headersReady = true;
			chunks.Enqueue(all);
		}

		async Task Fetch(string method, string url, Dictionary<string, string> sent, byte[] body, string contentType)
		{
			var req = new HttpRequestMessage(new HttpMethod(method), url);
			if (body != null)
			{
				req.Content = new ByteArrayContent(body);
				if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			}
			foreach (var h in sent)
				if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value))
				{
					if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
					req.Content.Headers.Remove(h.Key);
					req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			using (HttpResponseMessage resp = await s_Client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
			{
				status = (long)resp.StatusCode;
				reason = resp.ReasonPhrase;
				foreach (var h in resp.Headers) headers[h.Key] = string.Join(", ", h.Value);
				foreach (var h in resp.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
				contentLength = resp.Content.Headers.ContentLength ?? -1;
				headersReady = true;
				using (Stream s = await resp.Content.ReadAsStreamAsync(m_Cancel.Token))
				{
					var buf = new byte[65536];
					int n;
					while ((n = await s.ReadAsync(buf, 0, buf.Length, m_Cancel.Token)) > 0)
					{
						var c = new byte[n];
						Buffer.BlockCopy(buf, 0, c, 0, n);
						chunks.Enqueue(c);
					}
				}
			}
		}
	}
}
