/*
 * Web API message handler that copies the first non-blank X-Unique-ID request header value into
 * ThroughXUniqueId before passing the request on down the pipeline.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common.Logging;

namespace jalneLio.Common.WebApiHelpers
{
	public class XUniqueIdHandler : DelegatingHandler
	{
		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			if (request.Headers.TryGetValues("X-Unique-ID", out var vals))
			{
				// Blank values are skipped. If all of them are blank, the stored id is left
				// unchanged and the request still goes through.
				var firstUniqueIdFromHeader = vals.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x));
				if (!string.IsNullOrWhiteSpace(firstUniqueIdFromHeader))
				{
					ThroughXUniqueId.XUniqueId = firstUniqueIdFromHeader;
				}
			}
			return await base.SendAsync(request, cancellationToken);
		}
	}
}
