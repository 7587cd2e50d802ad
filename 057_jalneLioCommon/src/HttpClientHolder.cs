/*
 * Holds one HttpClient, created in the static constructor and shared by all callers.
 */
using System.Net.Http;

namespace jalneLio.Common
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
