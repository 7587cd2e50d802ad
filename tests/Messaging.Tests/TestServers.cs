using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;

namespace Messaging.Tests
{
    /// <summary>
    /// The servers the tests use, all on this machine (README: how they are started). A test
    /// whose server is not running fails.
    /// </summary>
    internal static class TestServers
    {
        /// Debian's rabbitmq-server with its default guest user (allowed from loopback only).
        public const string RabbitMqUri = "amqp://guest:guest@127.0.0.1:5672/";

        /// moto_server on its default port, with TLS because the storage hands out https links: an
        /// S3 endpoint.
        public const string S3Endpoint = "https://127.0.0.1:5000";

        static TestServers()
        {
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);
        }

        /// Sets up the process-wide logging the code writes to.
        public static void Init()
        {
        }

        /// <summary>
        /// The certificate of the S3 endpoint, from the PEM file that AWS_CA_BUNDLE names: the AWS
        /// SDK trusts it from there, the tests' own downloads through <see cref="S3HttpClient"/>.
        /// </summary>
        public static X509Certificate2 S3Certificate()
        {
            var bundle = Environment.GetEnvironmentVariable("AWS_CA_BUNDLE");
            if (string.IsNullOrEmpty(bundle))
            {
                throw new InvalidOperationException("AWS_CA_BUNDLE must name the certificate of the S3 endpoint " + S3Endpoint + " (README: tests).");
            }

            return new X509Certificate2(bundle);
        }

        /// An HTTP client that trusts the S3 endpoint's certificate besides the usual ones.
        public static HttpClient S3HttpClient()
        {
            var thumbprint = S3Certificate().Thumbprint;
            return new HttpClient(new HttpClientHandler
            {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    errors == SslPolicyErrors.None || certificate.Thumbprint == thumbprint,
            });
        }
    }
}
