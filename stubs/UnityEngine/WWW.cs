// Stand-in for the Unity engine: WWW/WWWForm doing real HTTP (and file reads) synchronously; the answer counts as
// arrived (isDone) a few frames later, as the network's delay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string[]> fields = new List<string[]>();
		readonly List<object[]> files = new List<object[]>();
		readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { fields.Add(new[] { fieldName, value }); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(new object[] { fieldName, contents, fileName, mimeType ?? "application/octet-stream" });
		}

		public Hashtable headers
		{
			get { return new Hashtable { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + boundary } }; }
		}

		public byte[] data
		{
			get
			{
				if (files.Count == 0)
					return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f[0]) + "=" + Uri.EscapeDataString(f[1] ?? ""))));
				var m = new MemoryStream();
				Action<string> w = s => { byte[] b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); };
				foreach (var f in fields)
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f[0] + "\"\r\n\r\n" + f[1] + "\r\n");
				foreach (var f in files)
				{
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f[0] + "\"; filename=\"" + f[2] + "\"\r\nContent-Type: " + f[3] + "\r\n\r\n");
					byte[] b = (byte[])f[1];
					m.Write(b, 0, b.Length);
					w("\r\n");
				}
				w("--" + boundary + "--\r\n");
				return m.ToArray();
			}
		}
	}

	/// <summary>
	/// Requests to a host ending in ".example" go to the setting GAME_SERVER (default http://127.0.0.1:18080/) with
	/// their path and query: that is the device's network. Other hosts than loopback and GAME_SERVER's are not reached.
	/// file:// (and jar:file://...!/ as a folder) reads files.
	/// </summary>
	public class WWW : YieldInstruction, IDisposable
	{
		byte[] m_bytes = new byte[0];
		AssetBundle m_bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		internal const int LatencyFrames = 3;
		internal readonly int sentFrame = Time.frameCount;

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			try
			{
				if (url.StartsWith("file://") || url.StartsWith("jar:file://")) ReadFile(url);
				else Request(url, postData, headers);
			}
			catch (Exception e) { error = e.Message; }
		}

		public string url { get; private set; }
		public bool isDone { get { return Time.frameCount >= sentFrame + LatencyFrames; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get; private set; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return TextAsset.Decode(m_bytes); } }
		public Dictionary<string, string> responseHeaders { get; private set; }
		public AssetBundle assetBundle { get { return m_bundle ?? (m_bundle = AssetBundle.FromBytes(m_bytes)); } }
		public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(m_bytes); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(m_bytes); }
		public void Dispose() { }

		void ReadFile(string url)
		{
			string path = url.Substring(url.IndexOf("file://") + 7).Replace("!/", "/");
			if (!File.Exists(path)) throw new Exception("Couldn't open file " + path);
			m_bytes = File.ReadAllBytes(path);
		}

		internal static string Route(string url)
		{
			var u = new Uri(url);
			var server = new Uri(Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:18080/");
			if (u.Host.EndsWith(".example")) return new Uri(server, u.PathAndQuery).ToString();
			if (!u.IsLoopback && u.Host != server.Host) throw new Exception("Could not resolve host: " + u.Host);
			return url;
		}

		void Request(string url, byte[] postData, Hashtable headers)
		{
			var req = (HttpWebRequest)WebRequest.Create(Route(url));
			req.Method = postData == null ? "GET" : "POST";
			req.Timeout = req.ReadWriteTimeout = 30000;
			req.Proxy = null;
			req.ServicePoint.Expect100Continue = false;
			if (headers != null)
				foreach (DictionaryEntry h in headers)
				{
					string k = h.Key.ToString(), v = h.Value.ToString();
					if (k.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = v;
					else if (k.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) req.UserAgent = v;
					else req.Headers[k] = v;
				}
			if (postData != null)
			{
				if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
				req.ContentLength = postData.Length;
				using (var s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
			}
			HttpWebResponse res;
			try { res = (HttpWebResponse)req.GetResponse(); }
			catch (WebException e)
			{
				res = e.Response as HttpWebResponse;
				if (res == null) throw;
			}
			using (res)
			{
				using (var s = res.GetResponseStream())
				using (var m = new MemoryStream()) { s.CopyTo(m); m_bytes = m.ToArray(); }
				responseHeaders["STATUS"] = "HTTP/" + res.ProtocolVersion + " " + (int)res.StatusCode + " " + res.StatusDescription;
				foreach (string k in res.Headers.AllKeys) responseHeaders[k.ToUpperInvariant()] = res.Headers[k];
				int code = (int)res.StatusCode;
				if (code < 200 || code > 299) error = code + " " + res.StatusDescription;
			}
		}
	}
}
