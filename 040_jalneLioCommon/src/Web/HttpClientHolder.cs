#region Usings

using System.Net.Http;

#endregion

namespace jalneLio.Common.Web
{
	public static class HttpClientHolder
	{
		static HttpClientHolder()
		{
			HttpClient = new HttpClient();
		}

		public static HttpClient HttpClient { get; }
	}
}
