/*
 * Abstracts HTTP GET and POST calls that return an HttpResponseMessage and exposes the timeout in
 * use; one POST overload takes no cancellation token.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace midaRex.Pos.Synchronization.Clients
{
	public interface IHttpClient
	{
		TimeSpan Timeout { get; }
		Task<HttpResponseMessage> GetAsync(Uri uri, CancellationToken token);
		Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content);
		Task<HttpResponseMessage> PostAsync(Uri uri, HttpContent content, CancellationToken token);
	}
}
