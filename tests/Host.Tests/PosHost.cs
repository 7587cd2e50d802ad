using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using Autofac;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using midaRex.Pos.Common.Config;
using midaRex.Pos.Common.DI;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host;
using Xunit;

namespace Host.Tests
{
    /// <summary>
    /// The real POS host, started in-process as Program.Main starts it (settings from this
    /// assembly's App.config, the tests' own SQLite database and port 18585). The front sets the
    /// POS settings through updateSettings; the organization settings and a guest with a card,
    /// which a synchronization with Main would bring, are stored in the database directly.
    /// </summary>
    public sealed class PosHost : IDisposable
    {
        public const string Login = "pos-api";
        public const string Password = "pos-api-secret";
        public const string GuestCardTrack = "7770001";
        private const string BaseUri = "http://127.0.0.1:18585/";

        private readonly IContainer container;
        private readonly ILifetimeScope scope;
        private readonly QuarimexService service;
        private readonly HttpClient http = new HttpClient { BaseAddress = new Uri(BaseUri), Timeout = TimeSpan.FromMinutes(1) };

        /// <summary>
        /// Order matters: old data is removed before the service opens it, logging and app settings
        /// are set before the container is built, and the service must answer before the settings
        /// are posted.
        /// </summary>
        public PosHost()
        {
            var dataDir = AppEnvironment.GetAppDataLocation("midaRex");
            // Each run starts with an empty database and order folder, so the guest and card
            // stored below never clash with rows of an earlier run.
            File.Delete(Path.Combine(dataDir, "hostTests.db"));
            if (Directory.Exists(Path.Combine(dataDir, "HostTestsOrders")))
                Directory.Delete(Path.Combine(dataDir, "HostTestsOrders"), true);

            DaldeZaLogManager.SetLogsPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "log4net", "log4net.config"), Path.Combine(dataDir, "Logs"));
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), true);
            var settings = new NameValueCollection();
            // NameValueCollection.Add appends values to a key that already exists, so a key
            // present in both sections ends up holding both values, comma-joined.
            settings.Add((NameValueCollection)ConfigurationManager.GetSection("overridableAppSettings"));
            settings.Add((NameValueCollection)ConfigurationManager.GetSection("immutableAppSettings"));
            AppSettingsProvider.Initialize(settings);

            container = DiHelper.BuildContainer();
            scope = container.BeginMainScope().SetScopeLocatorProvider();
            service = new QuarimexService(scope);
            service.DoStart();
            // Blocks until getAccessToken answers, since updateSettings sent earlier would reach a
            // service still starting.
            WaitForEndpoints();

            var updated = Post("QuarimexPosConfigurationService/updateSettings", new QuarimexPosSettings
            {
                // Main is not running there: the POS works offline.
                MainServerHost = "127.0.0.1", BizPortToSync = 18586,
                Login = Login, Password = Password, ClientProtocol = Quarimex.Pos.Contracts.CommonConstants.CurrentClientProtocol,
                ClientTimeoutInSeconds = 30, Locale = "en-US",
            }, null);
            Assert.True(updated.StatusCode == HttpStatusCode.OK, updated.Content.ReadAsStringAsync().Result);
            // Stored directly, as a synchronization with Main would store them; GuestId is set
            // inside this transaction.
            scope.Resolve<ISessionManager>().RunTransacted(session =>
            {
                OrganizationSettingsManager.UpdateSettings(session, new OrganizationSettings
                {
                    Name = "Test organization", CurrencyIsoName = "USD", MinimumDenomination = 0.01m, DecimalPartLength = 2,
                    PosSyncMode = PosSyncMode.SyncVisitedGuests, OrganizationTimeZoneId = "UTC",
                });
                var guest = Repositories.Guest.Add(session, new Guest { Name = "Anna", Phone = "+70000000001" });
                Repositories.MagnetCard.Add(session, new MagnetCard(GuestCardTrack, "1001", guest));
                GuestId = guest.Id;
            });
        }

        public Guid GuestId { get; private set; }

        public ISessionManager SessionManager => scope.Resolve<ISessionManager>();

        /// <summary>
        /// Only the password is escaped; the login and terminal id are fixed strings without
        /// reserved query characters.
        /// </summary>
        public HttpResponseMessage GetAccessToken(string password) =>
            http.GetAsync($"QuarimexService/getAccessToken?userName={Login}&password={Uri.EscapeDataString(password)}&terminalId=terminal-1").Result;

        public string GetAccessToken()
        {
            var response = GetAccessToken(Password);
            Assert.True(response.StatusCode == HttpStatusCode.OK, response.Content.ReadAsStringAsync().Result);
            return Read<string>(response);
        }

        /// <summary>
        /// A null token sends no AccessToken header, which is how the tests call without
        /// authorization.
        /// </summary>
        public HttpResponseMessage Post<TRequest>(string path, TRequest request, string accessToken)
        {
            var stream = new MemoryStream();
            new DataContractJsonSerializer(typeof(TRequest)).WriteObject(stream, request);
            var message = new HttpRequestMessage(HttpMethod.Post, path)
            {
                Content = new StringContent(Encoding.UTF8.GetString(stream.ToArray()), Encoding.UTF8, "application/json"),
            };
            if (accessToken != null)
                message.Headers.Add("AccessToken", accessToken);
            // .Result wraps transport failures in AggregateException, which WaitForEndpoints
            // relies on.
            return http.SendAsync(message).Result;
        }

        public static T Read<T>(HttpResponseMessage response) =>
            (T)new DataContractJsonSerializer(typeof(T)).ReadObject(response.Content.ReadAsStreamAsync().Result);

        private void WaitForEndpoints()
        {
            // The service starts on its own task; the endpoints answer once the database is ready.
            var deadline = DateTime.UtcNow.AddMinutes(3);
            while (true)
            {
                // Any HTTP response, even an error status, ends the wait; only failures to connect
                // are retried, every 500 ms until the three-minute deadline, after which the
                // exception escapes the constructor.
                try
                {
                    GetAccessToken(Password);
                    return;
                }
                catch (AggregateException) when (DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(500);
                }
            }
        }

        public void Dispose()
        {
            // The service stops before the scope it resolves from is disposed.
            service.DoStop();
            http.Dispose();
            scope.Dispose();
            container.Dispose();
        }
    }
}
