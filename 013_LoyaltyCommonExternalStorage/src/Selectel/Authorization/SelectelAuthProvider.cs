/*
 * Obtains one auth token from the configured auth URL, caches it and shares it with all callers.
 * The request body is serialized once, in the constructor. GetKeystoneProjectToken returns the
 * cached token, or else takes a one-slot semaphore, posts the body and reads the token from a
 * response header. A timer clears the token after TokenTtl, and ResetToken lets callers drop a
 * token the storage rejected, so the next call fetches a fresh one.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;

namespace Loyalty.Common.ExternalStorage.Selectel.Authorization
{
	internal sealed class SelectelAuthProvider : IDisposable
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger<SelectelAuthProvider>();

		/// <summary>
		/// A request for a new token waits at most two minutes for the semaphore before giving up
		/// with CommonTimeoutException.
		/// </summary>
		private static readonly TimeSpan AuthRequestWaitLockTimeout = TimeSpan.FromMinutes(2);
		/// <summary>
		/// Two minutes five seconds, slightly longer than the wait used by the token request
		/// itself.
		/// </summary>
		private static readonly TimeSpan ResetTokenWaitLockTimeout = AuthRequestWaitLockTimeout.Add(TimeSpan.FromSeconds(5));

		/// <summary>
		/// 24 h minus 2 min gives 23 h 58 min; the timer clears a cached token this long after it
		/// was received.
		/// </summary>
		private static readonly TimeSpan TokenTtl = TimeSpan.FromHours(24) - AuthRequestWaitLockTimeout;

		private const string ResponseTokenHeader = "X-Subject-Token";

		private readonly HttpClient httpClient;
		private readonly SelectelSettings settings;

		private readonly SemaphoreSlim lockSlim = new SemaphoreSlim(1);

		private readonly string requestBodyJson;

		private string token;
		private Timer resetTokenTimer;

		public SelectelAuthProvider(HttpClient httpClient, SelectelSettings settings)
		{
			this.httpClient = httpClient ?? throw new ArgumentNullException(nameof(httpClient));
			this.settings = settings ?? throw new ArgumentNullException(nameof(settings));

			requestBodyJson = new AuthRequestDto(settings.ServiceUserName,
				settings.ServicePassword,
				settings.AccountId,
				settings.ProjectName).ToJson();
		}

		/// <summary>
		/// On AuthenticationException with retryOnAuthFail true, it clears the cached token and
		/// calls itself once more with retry off, so a second failure propagates to the caller.
		/// </summary>
		public async Task<string> GetKeystoneProjectToken(bool retryOnAuthFail)
		{
			try
			{
				return await GetKeystoneProjectToken();
			}
			catch (AuthenticationException authEx)
			{
				if (!retryOnAuthFail)
				{
					Log.Warn("Authorization failure cannot be resolved. Failing.", authEx);
					throw;
				}

				Log.Info("Authorization failure captured. Resetting token.");

				if (token != null)
				{
					await lockSlim.WaitAsync();

					token = null;
					lockSlim.Release();
				}

				return await GetKeystoneProjectToken(false);
			}
		}

		public void ResetToken(string currentToken)
		{
			// Checked before taking the lock: if the token was already replaced or cleared, the
			// call does nothing, so a caller holding an old token cannot drop a newer one.
			if (currentToken != token)
			{
				return;
			}

			if (!lockSlim.Wait(ResetTokenWaitLockTimeout))
			{
				throw new CommonTimeoutException("Failed to get lock to reset auth info.");
			}

			// Rechecked under the lock, because another thread may have replaced the token while
			// this one waited.
			if (currentToken == token)
			{
				token = null;
			}
			lockSlim.Release();
		}

		private async Task<string> GetKeystoneProjectToken()
		{
			if (token != null)
			{
				return token;
			}

			if (!await lockSlim.WaitAsync(AuthRequestWaitLockTimeout))
			{
				throw new CommonTimeoutException("Failed to get lock to send authorization request.");
			}

			try
			{
				// Second check under the lock: a caller that waited while another fetched a token
				// reuses that token instead of sending another request.
				if (token != null)
				{
					return token;
				}

				using (var requestContent = new StringContent(requestBodyJson, Encoding.UTF8, "application/json"))
				using (var response = await httpClient.PostAsync(settings.AuthUrl, requestContent))
				{
					// Success needs both status 201 Created and the token header; Single throws if
					// the header carries more than one value.
					if (response.StatusCode == HttpStatusCode.Created &&
						response.Headers.TryGetValues(ResponseTokenHeader, out var tokenValues))
					{
						token = tokenValues.Single();

						//token will be removed from cache before selectel token ttl, next request will get new token
						resetTokenTimer?.Dispose();
						// The timer gets this token as its state, so when it fires, ResetToken
						// clears only this token and not a later one.
						resetTokenTimer = new Timer(state => ResetToken((string)state),
							token,
							TokenTtl,
							Timeout.InfiniteTimeSpan);

						return token;
					}

					var errorMessage = $"Selectel: Authorization failed, statusCode: {response.StatusCode}";
					Log.Error(errorMessage);
					throw new AuthenticationException(errorMessage);
				}
			}
			finally
			{
				lockSlim.Release();
			}
		}

		public void Dispose()
		{
			lockSlim?.Dispose();
			resetTokenTimer?.Dispose();
		}
	}
}
