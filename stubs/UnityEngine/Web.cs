// Stand-in for UnityEngine.Networking (not Unity's code): a real HTTP GET through the framework's
// client. When the environment variable WEB_BASE_URL is set, every request goes to that base URL
// in place of the URL's own scheme and host, keeping the path.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly string url;
		public string method { get; set; } = "GET";
		public DownloadHandler downloadHandler { get; internal set; } = new DownloadHandler();
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public string error { get; private set; }

		internal UnityWebRequest(string url) { this.url = url; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			return new UnityWebRequestAsyncOperation { task = Send() };
		}

		/// <summary>Releases the downloaded bytes; a texture already taken keeps its name.</summary>
		public void Dispose() { downloadHandler.data = null; }

		async Task Send()
		{
			try {
				var uri = new Uri(url);
				var target = Environment.GetEnvironmentVariable("WEB_BASE_URL");
				if (!string.IsNullOrEmpty(target)) uri = new Uri(target.TrimEnd('/') + uri.PathAndQuery);
				var response = await client.SendAsync(new HttpRequestMessage(new HttpMethod(method), uri));
				downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
				downloadHandler.url = uri;
				if (!response.IsSuccessStatusCode) {
					isHttpError = true;
					error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				isNetworkError = true;
				error = e.Message;
			}
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation { }

	public class DownloadHandler
	{
		internal byte[] data;
		internal Uri url;
		public string text => data == null ? null : Encoding.UTF8.GetString(data);
	}

	public class DownloadHandlerTexture : DownloadHandler
	{
		/// <summary>The texture keeps the name of the file it came from.</summary>
		public static Texture GetContent(UnityWebRequest www)
		{
			var handler = (DownloadHandlerTexture)www.downloadHandler;
			return new Texture(Path.GetFileName(handler.url.AbsolutePath));
		}
	}

	public static class UnityWebRequestTexture
	{
		public static UnityWebRequest GetTexture(string uri)
		{
			return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() };
		}
	}
}
