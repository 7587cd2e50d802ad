/*
 * Storage provider that uploads through the base class using project-scoped tokens from
 * SelectelAuthProvider. Create builds one HttpClient and shares it with the auth provider. Tokens
 * are fetched synchronously for headers handed to POS clients and asynchronously for uploads; a
 * rejected upload drops its token through ResetToken. GetPosUploadInfo gives a client upload and
 * download URLs plus headers carrying a token and an auto-delete period. Deleting is not supported
 * and only logs a warning.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Common.Exceptions;
using Loyalty.Common.ExternalStorage.Common;
using Loyalty.Common.ExternalStorage.Pos;
using Loyalty.Common.ExternalStorage.Pos.FileUploader;
using Loyalty.Common.ExternalStorage.Selectel.Authorization;
using Brarovo.Framework.Common;

namespace Loyalty.Common.ExternalStorage.Selectel
{
	internal sealed class SelectelProvider : SelectelProviderBase, IStorageProvider
	{
		private readonly SelectelAuthProvider authProvider;
		private readonly int posFilesAutoDeleteInSeconds;

		private SelectelProvider(HttpClient httpClient,
			SelectelAuthProvider authProvider,
			SelectelSettings settings)
			:base(httpClient, settings, settings.SwiftUrl.CombineUrl(settings.ProjectId), false)
		{
			this.authProvider = authProvider;
			// Days are converted to seconds; for example, 7 days gives 7 × 86400 = 604800.
			posFilesAutoDeleteInSeconds = Settings.PosFilesAutoDeleteDays * 24 * 60 * 60;
		}

		public static SelectelProvider Create(SelectelSettings settings)
		{
			// This timeout applies to every request on the shared client, auth requests included.
			var httpClient = new HttpClient
			{
				Timeout = settings.RequestTimeout,
			};

			var authProvider = new SelectelAuthProvider(httpClient, settings);

			return new SelectelProvider(httpClient, authProvider, settings);
		}

		public override void DeleteFile(string absoluteUrl, ContainerType containerType)
		{
			Log.Warn($"Deleting files is not supported by the current provider. {nameof(absoluteUrl)}: '{absoluteUrl}', {nameof(containerType)}: '{containerType}'");
		}

		public override Task DeleteFileAsync(string absoluteUrl, ContainerType containerType)
		{
			DeleteFile(absoluteUrl, containerType);

			return Task.CompletedTask;
		}

		/// <summary>
		/// containerType is ignored: the same project token serves every container.
		/// </summary>
		protected override KeyValuePair<string, string> GetTempTokenHttpHeader(ContainerType containerType, bool retryOnAuthFail)
		{
			return new KeyValuePair<string, string>(XAuthToken, GetToken(retryOnAuthFail));
		}

		protected override KeyValuePair<string, string> GetTokenHttpHeader()
		{
			return new KeyValuePair<string, string>(XAuthToken, GetToken());
		}

		public PosRequestInfo GetPosUploadInfo(ContainerType containerType, string relativeUrlPath)
		{
			var uploadUrl = GetUploadBaseUrl(containerType).CombineUrl(relativeUrlPath);
			var downloadUrl = GetDownloadBaseUrl(containerType).CombineUrl(relativeUrlPath);
			var httpHeaders = GetPosRequestHeaders(containerType);

			return new PosRequestInfo(httpHeaders, uploadUrl, downloadUrl, SelectelSwiftUploader.CreateAdditionalParams());
		}

		private Dictionary<string, string> GetPosRequestHeaders(ContainerType containerType)
		{
			// POS headers carry X-Delete-After, derived from PosFilesAutoDeleteDays, plus the auth
			// token.
			var deleteHeader = GetAutoDeleteHeader(posFilesAutoDeleteInSeconds);
			var authHeader = GetPosAuthHeader(containerType);

			return new Dictionary<string, string>(2)
			{
				{ deleteHeader.Key, deleteHeader.Value },
				{ authHeader.Key, authHeader.Value }
			};
		}

		/// <summary>
		/// Tries first with auth retry off. On AuthenticationException it calls GetTokenHttpHeader,
		/// which asks the auth provider once more, also without retry.
		/// </summary>
		private KeyValuePair<string, string> GetPosAuthHeader(ContainerType containerType)
		{
			try
			{
				return GetTempTokenHttpHeader(containerType, false);
			}
			catch (AuthenticationException)
			{
				return GetTokenHttpHeader();
			}
		}

		protected override void ResetToken(string currentToken)
		{
			authProvider.ResetToken(currentToken);
		}

		/// <summary>
		/// Download URLs use the container id put into ContainerDomainFormat, while upload paths
		/// use container names. Unknown types throw ArgumentOutOfRangeException.
		/// </summary>
		protected override string GetDownloadBaseUrl(ContainerType containerType)
		{
			string containerId;
			switch(containerType)
			{
				case ContainerType.Nomenclature:
					containerId = Settings.NomenclatureContainerId;
					break;
				case ContainerType.Images:
					containerId = Settings.ImagesContainerId;
					break;
				case ContainerType.Reports:
					containerId = Settings.ReportsContainerId;
					break;
				case ContainerType.PosLogs:
					containerId = Settings.PosLogsContainerId;
					break;
				case ContainerType.PosDb:
					containerId = Settings.PosDbContainerId;
					break;
				case ContainerType.Documents:
					containerId = Settings.DocumentsContainerId;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(containerType));
			}

			return string.Format(Settings.ContainerDomainFormat, containerId);
		}

		/// <summary>
		/// Passes false because SendRequestAsync already resets the token and retries after a
		/// failed response.
		/// </summary>
		protected override async Task<string> GetTokenAsync()
		{
			return await authProvider.GetKeystoneProjectToken(false);
		}

		/// <summary>
		/// Blocks on the async call through AsyncHelper.RunSync so that the synchronous header
		/// methods can return a token.
		/// </summary>
		private string GetToken(bool retryOnAuthFail = false) => AsyncHelper.RunSync(() => authProvider.GetKeystoneProjectToken(retryOnAuthFail));

		#region IDisposable

		/// <summary>
		/// Disposes the auth provider's semaphore and timer, then lets the base dispose its hash
		/// instance.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				authProvider.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
