using System.IO;
using System.ServiceModel;
using System.Text;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using jalneLio.Common.WcfCommon;
using Spring.Context.Support;
using Xunit;

namespace Common.Tests
{
    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        string Echo(string text);
    }

    public class EchoService : IEchoService
    {
        public string Prefix { get; set; }

        public string Echo(string text) => Prefix + text;
    }

    public class WcfHostingTests
    {
        /// <summary>
        /// The host's base address and the client channel use this same fixed loopback address.
        /// </summary>
        private const string Address = "http://127.0.0.1:18731/echo";

        public WcfHostingTests()
        {
            // Logging is set before the hoster or host factory runs, since they log through
            // DaldeZaLogManager.
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);
        }

        [Fact]
        public void SpringDefinedHostStartsOnlyWithTheHosterAndServesTheContainerObject()
        {
            var objects = $@"<objects xmlns=""http://www.springframework.net"">
  <object id=""echo"" type=""Common.Tests.EchoService, Common.Tests"">
    <property name=""Prefix"" value=""echo: "" />
  </object>
  <object id=""echoHost"" type=""jalneLio.Common.WcfCommon.ServiceHostFactoryObjectWithManualStart, jalneLio.Common"">
    <property name=""TargetName"" value=""echo"" />
    <property name=""BaseAddresses"" value=""{Address}"" />
  </object>
</objects>";

            using (var context = new XmlApplicationContext(new XmlApplicationContextArgs("wcf-hosting-test", null, null,
                       new Stream[] { new MemoryStream(Encoding.UTF8.GetBytes(objects)) }, true, true)))
            {
                var host = (ServiceHost)context.GetObject("echoHost");
                // The factory object only builds the host; it stays in Created until the hoster
                // opens it.
                Assert.Equal(CommunicationState.Created, host.State);

                var hoster = new WcfServiceHoster(null, new[] { host });
                hoster.StartAll();

                var factory = new ChannelFactory<IEchoService>(new BasicHttpBinding(), Address);
                // The "echo: " prefix shows the call reached the container's configured object,
                // not a bare EchoService.
                Assert.Equal("echo: hi", factory.CreateChannel().Echo("hi"));
                factory.Close();

                hoster.StopAll();
                // StopAll must leave the host Closed, not just Faulted or Opened.
                Assert.Equal(CommunicationState.Closed, host.State);
            }
        }
    }
}
