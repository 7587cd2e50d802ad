/*
 * Immutable bundle of what a client needs to upload a file itself: HTTP headers, upload and
 * download URLs, and extra parameters. The constructor stores the given references unchanged.
 */
using System.Collections.Generic;

namespace Loyalty.Common.ExternalStorage.Pos
{
	public class PosRequestInfo
	{
		public PosRequestInfo(Dictionary<string, string> httpHeaders, string baseUploadUrl, string baseDownloadUrl, Dictionary<string, string> additionalParams)
		{
			HttpHeaders = httpHeaders;
			BaseUploadUrl = baseUploadUrl;
			BaseDownloadUrl = baseDownloadUrl;
			AdditionalParams = additionalParams;
		}

		public Dictionary<string, string> HttpHeaders { get; }

		public string BaseUploadUrl { get; }

		public string BaseDownloadUrl { get; }

		public Dictionary<string, string> AdditionalParams { get; }
	}
}
