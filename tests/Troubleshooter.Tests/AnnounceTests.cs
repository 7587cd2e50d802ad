using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Troubleshooter.Core;
using Brarovo.Troubleshooter.Core.Extensions;
using Brarovo.Troubleshooter.Core.Multicast;
using Xunit;

namespace Troubleshooter.Tests
{
    /// <summary>
    /// Needs the group of the service's app.config routed to loopback and a private IPv4 address
    /// on the machine (README: the troubleshooter network namespace).
    /// </summary>
    public sealed class AnnounceTests
    {
        [Fact]
        [Trait("Network", "PrivateAddress")]
        public async Task ServiceLoop_AnnouncesAddressAndNameToTheGroup()
        {
            var settings = ConfigurationManager.OpenExeConfiguration(
                Path.Combine(Path.GetDirectoryName(typeof(AnnounceTests).Assembly.Location), "Brarovo.Troubleshooter.Service.exe")).AppSettings.Settings;
            var group = settings["AnnounceMulticastIPAddress"].Value;
            var port = int.Parse(settings["AnnounceMulticastPort"].Value);

            using (var listener = new MulticastServer(group, port))
            using (var stop = new ManualResetEvent(false))
            {
                listener.Start();
                var received = listener.GetSocketData(1024).FirstAsync().ToTask();
                var loop = Task.Run(() => TroubleshooterWcfService.TroubleshooterServiceLoop(stop, TimeSpan.FromMilliseconds(200), group, port));

                var finished = await Task.WhenAny(received, loop, Task.Delay(TimeSpan.FromSeconds(30)));
                stop.Set();
                await Task.WhenAny(loop, Task.Delay(TimeSpan.FromSeconds(10)));

                // A loop that failed (no private IPv4 address here) shows its own error.
                await (finished == loop ? loop : Task.CompletedTask);
                Assert.Same(received, finished);
                var packet = await received;
                var nameLength = BitConverter.ToInt32(packet, 4);
                Assert.Equal(Environment.MachineName, Encoding.UTF8.GetString(packet, 8, nameLength));
                var address = new IPAddress(new[] { packet[0], packet[1], packet[2], packet[3] });
                Assert.True(address.IsPrivateNetworkIpv4(), address.ToString());
            }
        }
    }
}
