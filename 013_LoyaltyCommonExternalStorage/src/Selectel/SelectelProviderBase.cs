/*
 * Uploads files to object storage containers over HTTP and returns their download URLs. Every
 * upload goes through SendRequestAsync: it gets a token from the subclass, builds the request
 * through a callback, and on a non-success status resets that token and retries up to
 * AttemptsToSendRequest times. Files below 100 MB are read into memory and sent in one PUT. Larger
 * files are sent as numbered 55 MB parts followed by an empty manifest object that points at the
 * part prefix. Subclasses supply tokens, download base URLs and deletion, and the synchronous
 * SaveFile overloads block on the async ones.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;

namespace Loyalty.Common.ExternalStorage.Selectel
{
	internal abstract class SelectelProviderBase : IDisposable
	{
		private static readonly SelectelFailedRequestsLogger FailedRequestsLogger = new SelectelFailedRequestsLogger();

		protected const string XAuthToken = "X-Auth-Token";
		protected const string XDeleteAfter = "X-Delete-After";
		protected const string XObjectManifest = "X-Object-Manifest";
		protected const int FilePartSize = 57_671_680; // 55 MB
		protected const int FileSizeLimit = 104_857_600; // 100 MB

		/// <summary>
		/// Created only when useETagHeader is true and null otherwise, so every use is guarded by
		/// that flag.
		/// </summary>
		private readonly HashAlgorithm hashETagAlgorithm;
		private readonly string uploadBaseUrl;
		private readonly bool useETagHeader;

		protected readonly SelectelSettings Settings;
		protected readonly ILog Log;
		protected readonly HttpClient HttpClient;

		protected abstract KeyValuePair<string, string> GetTempTokenHttpHeader(ContainerType containerType, bool retryOnAuthFail);

		protected abstract KeyValuePair<string, string> GetTokenHttpHeader();

		public abstract void DeleteFile(string absoluteUrl, ContainerType containerType);

		public abstract Task DeleteFileAsync(string absoluteUrl, ContainerType containerType);

		protected abstract string GetDownloadBaseUrl(ContainerType containerType);

		protected abstract Task<string> GetTokenAsync();

		protected abstract void ResetToken(string currentToken);

		/// <summary>
		/// uploadBaseUrl is the root to which container names and object paths are appended.
		/// </summary>
		protected SelectelProviderBase(HttpClient httpClient, SelectelSettings settings, string uploadBaseUrl, bool useETagHeader)
		{
			Settings = settings;
			this.uploadBaseUrl = uploadBaseUrl;
			this.useETagHeader = useETagHeader;

			if (this.useETagHeader)
			{
				hashETagAlgorithm = MD5.Create();
			}
			HttpClient = httpClient;

			// The logger is keyed by the runtime type, so subclass logs carry the subclass name.
			Log = DaldeZaLogManager.GetLogger(GetType());
		}

		/// <summary>
		/// Builds the X-Delete-After header, whose value is the whole number of seconds.
		/// </summary>
		protected KeyValuePair<string, string> GetAutoDeleteHeader(int seconds)
		{
			return new KeyValuePair<string, string>(XDeleteAfter, seconds.ToString());
		}

		public string SaveFile(byte[] data, string fileName, string contentType, ContainerType containerType, TimeSpan? deleteAfter)
			=> AsyncHelper.RunSync(() => SaveFileAsync(data, fileName, contentType, containerType, deleteAfter));

		public string SaveFile(Stream data, string fileName, string contentType, ContainerType containerType, TimeSpan? deleteAfter = null)
			=> AsyncHelper.RunSync(() => SaveFileAsync(data, fileName, contentType, containerType, deleteAfter));

		public string SaveFile(string filePath, string contentType, ContainerType containerType, TimeSpan? deleteAfter)
			=> AsyncHelper.RunSync(() => SaveFileAsync(filePath, contentType, containerType, deleteAfter));

		/// <summary>
		/// Maps each container type to its configured name for upload paths; unknown values throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		protected string GetImageContainerName(ContainerType containerType)
		{
			string containerName;
			switch(containerType)
			{
				case ContainerType.Nomenclature:
					containerName = Settings.NomenclatureContainerName;
					break;
				case ContainerType.Images:
					containerName = Settings.ImagesContainerName;
					break;
				case ContainerType.Reports:
					containerName = Settings.ReportsContainerName;
					break;
				case ContainerType.PosLogs:
					containerName = Settings.PosLogsContainerName;
					break;
				case ContainerType.PosDb:
					containerName = Settings.PosDbContainerName;
					break;
				case ContainerType.Documents:
					containerName = Settings.DocumentsContainerName;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(containerType));
			}

			return containerName;
		}

		/// <summary>
		/// Without a container type it returns the bare base; the chunked upload uses this because
		/// its relative URL already starts with the container name.
		/// </summary>
		protected string GetUploadBaseUrl(ContainerType? containerType = null)
		{
			return containerType.HasValue
				? uploadBaseUrl.CombineUrl(GetImageContainerName(containerType.Value))
				: uploadBaseUrl;
		}

		public async Task<string> SaveFileAsync(string filePath, string contentType, ContainerType containerType, TimeSpan? deleteAfter)
		{
			// A missing file throws FileNotFoundException unwrapped, because this check runs
			// before the try block.
			var fileInfo = new FileInfo(filePath);
			if (!fileInfo.Exists)
			{
				throw new FileNotFoundException(null, filePath);
			}

			// The comparison is strict, so a file of exactly 104,857,600 bytes takes the chunked
			// path.
			if (fileInfo.Length < FileSizeLimit)
			{
				var data = await ReadAllBytesAsync(filePath);
				return await SaveFileAsync(data, fileInfo.Name, contentType, containerType, deleteAfter);
			}

			// Parts are stored under containerName/fileName/ and the manifest is stored at
			// containerName/fileName.
			var relativeUrl = GetImageContainerName(containerType).CombineUrl(fileInfo.Name);

			try
			{
				using(var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
				{
					// One buffer is reused for every part; for example, a 150 MB file is sent as
					// parts of 55, 55 and 40 MB.
					var buffer = new byte[FilePartSize];
					var partSize = await fileStream.ReadAsync(buffer, 0, FilePartSize);

					var partNumber = 1;
					while (partSize > 0)
					{
						// D8 pads part numbers to eight digits (00000001, 00000002), so the text
						// order of part names matches their numeric order.
						var filePartUrl = relativeUrl.CombineUrl(partNumber.ToString("D8"));

						// Full parts send the shared buffer itself, and only a shorter last part
						// is copied. The next read happens only after the response, so the buffer
						// is not overwritten while a request uses it.
						var data = partSize == FilePartSize ? buffer : buffer.Take(partSize).ToArray();

						// Each part gets a 1000-second timeout instead of the settings value.
						using (var response = await SendRequestAsync(token =>
						{
							var uploadPartPath =  GetUploadBaseUrl().CombineUrl(filePartUrl);
							return CreateUploadRequest(data, uploadPartPath, token, contentType, deleteAfter);
						}, 1000))
						{
							response.EnsureSuccessStatusCode();
							// The next part is read only after this one succeeded;
							// EnsureSuccessStatusCode throws otherwise, ending the upload.
							partSize = await fileStream.ReadAsync(buffer, 0, FilePartSize);
						}

						partNumber++;
					}

					string uploadPath = null, downloadUrl = null;
					// The manifest is an empty object whose X-Object-Manifest header names the
					// part prefix with a trailing slash. The returned URL points at the manifest's
					// name.
					using (var response = await SendRequestAsync(token => {
						uploadPath = GetUploadBaseUrl().CombineUrl(relativeUrl);
						var request = CreateUploadRequest(Array.Empty<byte>(), uploadPath, token, contentType, deleteAfter);
						request.Headers.Add(XObjectManifest, relativeUrl + "/");

						downloadUrl = GetDownloadBaseUrl(containerType).CombineUrl(fileInfo.Name.GetUrlFromPath());
						return request;
					}, 1000))
					{
						response.EnsureSuccessStatusCode();
						return downloadUrl;
					}
				}
			}
			catch(Exception ex)
			{
				throw new IOException("Selectel: Can't save file: " + ex.Message, ex);
			}
		}

		public async Task<string> SaveFileAsync(byte[] data, string fileName, string contentType, ContainerType containerType, TimeSpan? deleteAfter)
		{
			try
			{
				string downloadUrl = null;
				// The callback runs once per attempt, so each retry rebuilds the URL and request
				// with the current token; downloadUrl keeps the value from the last call.
				using (var response = await SendRequestAsync(token => {
					var uploadPath = GetUploadBaseUrl(containerType).CombineUrl(fileName.GetUrlFromPath());
					var request = CreateUploadRequest(data, uploadPath, token, contentType, deleteAfter);

					if (useETagHeader)
					{
						// The ETag is the hex MD5 of the whole byte array, computed again on each
						// attempt.
						request.Headers.Add("ETag", hashETagAlgorithm.ComputeHash(data).ToHexString());
					}
					downloadUrl = GetDownloadBaseUrl(containerType).CombineUrl(fileName.GetUrlFromPath());
					return request;
				}, 1000))
				{
					response.EnsureSuccessStatusCode();
					return downloadUrl;
				}
			}
			catch(Exception ex)
			{
				throw new IOException("Selectel: Can't save file: " + ex.Message, ex);
			}
		}

		public async Task<string> SaveFileAsync(Stream data, string fileName, string contentType, ContainerType containerType, TimeSpan? deleteAfter)
		{
			try
			{
				string downloadUrl = null;
				// The start position is remembered so that every attempt sends the stream from the
				// same point.
				var startPosition = data.Position;
				using (var response = await SendRequestAsync(token => {
					data.Position = startPosition;
					var uploadPath = GetUploadBaseUrl(containerType).CombineUrl(fileName.GetUrlFromPath());
					var request = CreateUploadRequest(data, uploadPath, token, contentType, deleteAfter);

					if (useETagHeader)
					{
						request.Headers.Add("ETag", hashETagAlgorithm.ComputeHash(data).ToHexString());
						// Hashing reads the stream to its end, so the position is restored before
						// the content is sent.
						data.Position = startPosition;
					}
					downloadUrl = GetDownloadBaseUrl(containerType).CombineUrl(fileName.GetUrlFromPath());
					return request;
				}, 1000))
				{
					response.EnsureSuccessStatusCode();
					return downloadUrl;
				}
			}
			catch(Exception ex)
			{
				throw new IOException("Selectel: Can't save file: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Returns the successful response, which the caller disposes. After the last failed
		/// attempt the loop ends and returns that response already disposed; its status still makes
		/// the callers' EnsureSuccessStatusCode throw. If AttemptsToSendRequest is zero or less,
		/// the loop never runs and null is returned.
		/// </summary>
		protected async Task<HttpResponseMessage> SendRequestAsync(Func<string, HttpRequestMessage> createRequestByToken, int? timeoutInSeconds)
		{
			HttpResponseMessage response = null;
			string requestAsString = string.Empty;
			try
			{
				var attemptsToUploadImage = 1;
				while (attemptsToUploadImage <= Settings.AttemptsToSendRequest)
				{
					// A token is fetched on every attempt, so a token cleared by ResetToken after
					// a failure is replaced on the next try.
					var token = await GetTokenAsync();
					var request = createRequestByToken(token);

					Log.Info($"Selectel: Send request to {request.RequestUri}. Attempt {attemptsToUploadImage} of {Settings.AttemptsToSendRequest}.");

					// Only the method, URI and version are kept for the failure log; headers,
					// including the token, are left out.
					requestAsString = $"Method: {request.Method}, RequestUri: '{request.RequestUri}', Version: {request.Version}";

					// For example, 1000 seconds becomes 1,000,000 ms, passed through
					// GetSafeCancellationTokenTimeout; null falls back to Settings.RequestTimeout.
					// The HttpClient's own Timeout still applies as well.
					var timeSpan = timeoutInSeconds != null ? (timeoutInSeconds.Value * 1000).GetSafeCancellationTokenTimeout() : Settings.RequestTimeout;
					using (var cts = new CancellationTokenSource(timeSpan))
					{
						response = await HttpClient.SendAsync(request, cts.Token);

						if(!response.IsSuccessStatusCode)
						{
							if(attemptsToUploadImage == Settings.AttemptsToSendRequest)
							{
								Log.Warn($"Selectel: HTTP request failed by limit {nameof(attemptsToUploadImage)} = {Settings.AttemptsToSendRequest}.");
								FailedRequestsLogger.Log(requestAsString, response);
							}
							else
							{
								Log.Warn($"Selectel: Attempt {attemptsToUploadImage} to HTTP request failed.");
							}

							// Every non-success status resets the token, so the next attempt
							// authenticates again.
							ResetToken(token);
							response.Dispose();
							attemptsToUploadImage++;
							continue;
						}

						Log.Info("Selectel: HTTP request completed successfully.");
						break;
					}
				}
			}
			catch (Exception e)
			{
				Log.Error("Selectel: HTTP request failed by unhandled exception.");
				FailedRequestsLogger.Error("Selectel: HTTP request failed by unhandled exception.", e);
				FailedRequestsLogger.Log(requestAsString, response);
				response?.Dispose();
				throw;
			}

			return response;
		}

		protected static HttpRequestMessage CreateUploadRequest(byte[] data, string uploadPath, string authToken, string contentType, TimeSpan? deleteAfter)
		{
			var request = CreateRequest(HttpMethod.Put, uploadPath, authToken, new ByteArrayContent(data));

			request.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
			request.Content.Headers.ContentLength = data.Length;

			// A null or non-positive deleteAfter adds no header, since a lifted comparison with
			// null is false. "F00" writes whole seconds, so 90.4 s becomes "90".
			if(deleteAfter > TimeSpan.Zero)
			{
				request.Headers.Add(XDeleteAfter, deleteAfter.Value.TotalSeconds.ToString("F00", CultureInfo.InvariantCulture));
			}

			return request;
		}

		protected static HttpRequestMessage CreateUploadRequest(Stream data, string uploadPath, string authToken, string contentType, TimeSpan? deleteAfter)
		{
			var request = CreateRequest(HttpMethod.Put, uploadPath, authToken, new StreamContent(data));

			request.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);
			request.Content.Headers.ContentLength = data.Length;

			if(deleteAfter > TimeSpan.Zero)
			{
				// Here default invariant formatting is used, so 90.5 s is written as "90.5".
				request.Headers.Add(XDeleteAfter, deleteAfter.Value.TotalSeconds.ToString(CultureInfo.InvariantCulture));
			}

			return request;
		}

		/// <summary>
		/// Every request carries the token in X-Auth-Token, added through the header collection
		/// initializer.
		/// </summary>
		protected static HttpRequestMessage CreateRequest(HttpMethod method, string requestUri, string token, HttpContent content = null)
		{
			return new HttpRequestMessage(method, requestUri)
			{
				Content = content,
				Headers =
				{
					{ XAuthToken, token }
				}
			};
		}

		/// <summary>
		/// Reads until the expected length or the end of the stream; if fewer bytes arrive, only
		/// those are returned. It is called only for files below 100 MB, so the cast to int cannot
		/// overflow.
		/// </summary>
		private static async Task<byte[]> ReadAllBytesAsync(string filePath)
		{
			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, true))
			{
				var length = (int)stream.Length;

				var result = new byte[length];

				var readLength = 0;
				while (readLength < length)
				{
					var charsRead = await stream.ReadAsync(result, readLength, length - readLength);
					if (charsRead == 0) break;

					readLength += charsRead;
				}

				return readLength == length ? result : result.Take(readLength).ToArray();
			}
		}

		#region IDisposable

		/// <summary>
		/// Only the MD5 instance created in the constructor is disposed here.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && useETagHeader)
			{
				hashETagAlgorithm.Dispose();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
