// Stand-in for Unity's WWW (engine not rebuilt): a real HTTP GET on a background task, sent to Host.WebRoot in place of the URL's scheme, host and port.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// The request starts in the constructor; bytes and error are written before the volatile
	/// isDone turns true, so poll isDone before reading them.
	/// </summary>
	public sealed class WWW
	{
		static readonly HttpClient sClient = new HttpClient();

		readonly string mUrl;
		byte[] mBytes = new byte[0];
		string mError;
		volatile bool mIsDone;

		public WWW(string url)
		{
			mUrl = url;
			string tTarget = Rewrite(url);
			Task.Run(() => Fetch(tTarget));
		}

		public string url { get { return mUrl; } }
		public bool isDone { get { return mIsDone; } }
		public string error { get { return mError; } }
		public byte[] bytes { get { return mBytes; } }
		public string text { get { return Encoding.UTF8.GetString(mBytes); } }

		static string Rewrite(string inUrl)
		{
			string tRoot = Host.WebRoot.TrimEnd('/');
			bool tIsWeb = Uri.TryCreate(inUrl, UriKind.Absolute, out Uri u) && (u.Scheme == Uri.UriSchemeHttp || u.Scheme == Uri.UriSchemeHttps);
			return tIsWeb ? tRoot + u.PathAndQuery : tRoot + "/" + inUrl.TrimStart('/');
		}

		async Task Fetch(string inTarget)
		{
			try
			{
				using (HttpResponseMessage tResponse = await sClient.GetAsync(inTarget))
				{
					mBytes = await tResponse.Content.ReadAsByteArrayAsync();
					if (!tResponse.IsSuccessStatusCode) mError = (int)tResponse.StatusCode + " " + tResponse.ReasonPhrase;
				}
			}
			catch (Exception e) { mError = e.Message; }
			mIsDone = true;
		}
	}
}
