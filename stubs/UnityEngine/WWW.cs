// Stand-in for the Unity engine (WWW, WWWForm): real HTTP through System.Net.Http, and file:// paths.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebJob m_Job = new WebJob();
		readonly MemoryStream m_Body = new MemoryStream();
		AssetBundle m_Bundle;

		public WWW(string url)
		{
			this.url = url;
			m_Job.Start("GET", url, new Dictionary<string, string>(), null, null);
		}

		public string url { get; private set; }
		public bool isDone { get { return m_Job.finished; } }
		public override bool keepWaiting { get { return !isDone; } }
		public float progress
		{
			get
			{
				if (isDone) return 1f;
				Collect();
				return m_Job.contentLength > 0 ? (float)m_Body.Length / m_Job.contentLength : 0f;
			}
		}
		public string error
		{
			get
			{
				if (!isDone) return null;
				if (m_Job.error != null) return m_Job.error;
				return m_Job.status >= 400 ? m_Job.status + " " + m_Job.reason : null;
			}
		}
		public byte[] bytes { get { Collect(); return m_Body.ToArray(); } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		// A texture from the downloaded PNG or JPEG (a new one on each read); other data leaves it 2x2.
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				if (isDone) t.LoadImage(bytes);
				return t;
			}
		}
		// No audio decoder: a blank clip named after the URL.
		public AudioClip GetAudioClip(bool threeD, bool stream) { return AudioClip.Create(url, 0, 1, 44100, threeD, stream); }
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && isDone && error == null) m_Bundle = AssetBundle.LoadFromMemory(bytes);
				return m_Bundle;
			}
		}

		void Collect()
		{
			byte[] chunk;
			while (m_Job.chunks.TryDequeue(out chunk)) m_Body.Write(chunk, 0, chunk.Length);
		}

		public void Dispose() { if (!m_Job.finished) m_Job.Cancel(); }
	}

	public sealed class WWWForm
	{
		readonly StringBuilder m_Data = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_Data.Length > 0) m_Data.Append('&');
			m_Data.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		// application/x-www-form-urlencoded
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_Data.ToString()); } }
	}
}
