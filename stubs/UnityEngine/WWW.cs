// Stand-in for the Unity engine's web requests: WWW as real HTTP through HttpClient, and local files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { this.fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public byte[] data
		{
			get
			{
				var parts = new List<string>();
				foreach(var f in this.fields) { parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)); }
				return System.Text.Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		// Certificates are checked as usual, except that this machine's own servers (127.0.0.1) are trusted.
		internal static readonly HttpClient client = new HttpClient(new HttpClientHandler
		{
			ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
				errors == SslPolicyErrors.None || request.RequestUri.Host == "127.0.0.1" || request.RequestUri.Host == "localhost",
		});

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		long received;
		long expected = -1;
		byte[] body;
		string errorText;
		Dictionary<string, string> headersReceived = new Dictionary<string, string>();
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Task.Run(() => this.Fetch(postData, headers));
		}

		/// <summary>
		/// Version and crc are ignored in this stub, so every call downloads anew; Unity keeps the
		/// bundle in its cache by version and checks the downloaded data against a nonzero crc.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if(!this.url.Contains("://") || this.url.StartsWith("file://", StringComparison.Ordinal))
				{
					string path = this.url.StartsWith("file://", StringComparison.Ordinal) ? new Uri(this.url).LocalPath : this.url;
					this.body = await File.ReadAllBytesAsync(path, this.cancel.Token);
					return;
				}
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, this.url);
				string contentType = null;
				if(headers != null)
				{
					foreach(var h in headers)
					{
						if(h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; }
						else { request.Headers.TryAddWithoutValidation(h.Key, h.Value); }
					}
				}
				if(postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
				}
				using(HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, this.cancel.Token))
				{
					var received = new Dictionary<string, string>();
					received["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach(var h in response.Headers) { received[h.Key.ToUpperInvariant()] = string.Join(",", h.Value); }
					foreach(var h in response.Content.Headers) { received[h.Key.ToUpperInvariant()] = string.Join(",", h.Value); }
					this.headersReceived = received;
					this.expected = response.Content.Headers.ContentLength ?? -1;
					using(Stream stream = await response.Content.ReadAsStreamAsync(this.cancel.Token))
					using(var buffer = new MemoryStream())
					{
						var chunk = new byte[8192];
						int n;
						while((n = await stream.ReadAsync(chunk, 0, chunk.Length, this.cancel.Token)) > 0)
						{
							buffer.Write(chunk, 0, n);
							Interlocked.Add(ref this.received, n);
						}
						this.body = buffer.ToArray();
					}
					if(!response.IsSuccessStatusCode) { this.errorText = (int)response.StatusCode + " " + response.ReasonPhrase; }
				}
			}
			catch(OperationCanceledException) { this.errorText = "Request aborted"; }
			catch(Exception e) { this.errorText = e.InnerException?.Message ?? e.Message; }
			finally { this.done = true; }
		}

		public string url { get; private set; }
		public bool isDone { get { return this.done; } }
		public override bool keepWaiting { get { return !this.done; } }
		public float progress
		{
			get
			{
				if(this.done) { return 1f; }
				long n = Interlocked.Read(ref this.received);
				return this.expected > 0 ? Math.Min(0.99f, (float)n / this.expected) : 0f;
			}
		}
		public string error { get { return this.done ? this.errorText : null; } }
		public Dictionary<string, string> responseHeaders { get { return this.headersReceived; } }
		public byte[] bytes { get { return this.done && this.body != null ? this.body : new byte[0]; } }
		public string text
		{
			get
			{
				byte[] b = this.bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(this.bytes);
				return t;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				if(!this.done || this.errorText != null || this.body == null) { return null; }
				if(this.bundle == null)
				{
					this.bundle = AssetBundle.LoadFromMemory(this.body);
					this.bundle.source = new Uri(this.url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(this.url).LocalPath : this.url;
					this.bundle.name = Path.GetFileName(this.bundle.source);
				}
				return this.bundle;
			}
		}

		public void Dispose()
		{
			if(!this.done) { this.cancel.Cancel(); }
		}
	}
}

namespace UnityEngine.Networking
{
	// The game's scripts name this namespace in their using lines and call nothing in it.
	public class UnityWebRequest { }
}
