/*
 * Runs the troubleshooter WCF loop on a dedicated thread and retries it with growing delays until
 * stopped. StartServices reads the multicast announcement period, port and address from
 * appSettings, falling back to the loop's defaults when a value is missing or bad. It then starts
 * the worker thread with the shared stop event. StopServices sets that event and waits a bounded
 * time for the thread. The worker also passes the event into each loop call.
 */
using System;
using System.Configuration;
using System.Threading;
using log4net;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core;
using Brarovo.Troubleshooter.Core.Extensions;
using System.Net;
using TimeSpan = System.TimeSpan;

namespace Brarovo.Troubleshooter.Service
{
    public class TroubleshooterWindowsService : ServiceWithStartCancellation
    {
        /// <summary>
        /// How long StopServices waits for the worker thread to exit. If it runs out, only an error
        /// is logged.
        /// </summary>
        private static readonly TimeSpan StopingWcfServiceThreadTimeout = new TimeSpan(0, 0, 10);
        /// <summary>
        /// Doubling of the retry delay stops once the delay reaches or passes this ten-minute
        /// limit.
        /// </summary>
        private static readonly TimeSpan wcfServiceTimeoutLimit = new TimeSpan(0, 10, 0);
        /// <summary>
        /// Delay before every loop run, starting at one second and never reset. Even the first run
        /// waits one second after startup.
        /// </summary>
        private TimeSpan wcfServiceTimeout = new TimeSpan(0, 0, 1);
        /// <summary>
        /// Set only by StopServices, and handed to the worker thread as its Thread.Start argument.
        /// </summary>
        private readonly ManualResetEvent stopEvent = new ManualResetEvent(false);
        private static readonly ILog Log = LogFactory.Instance.GetLogger(typeof (TroubleshooterWindowsService));
        private TimeSpan multicastPeriod;
        private IPAddress multicastIpAddress;
        private int multicastPort;
        private Thread wcfServiceWorkingThread;
        private System.ComponentModel.IContainer components;

        public TroubleshooterWindowsService()
        {
            InitializeComponent();
        }

        protected override void StartServices()
        {
            Log.Info("Troubleshooter service started");

            string configMulticastPeriod = ConfigurationManager.AppSettings["AnnounceMulticastSendPeriod"];
            // TryParse writes straight into the field, and on failure the default overwrites it.
            // For example, "00:00:30" gives thirty seconds.
            if (configMulticastPeriod == null || !TimeSpan.TryParse(configMulticastPeriod, out multicastPeriod))
            {
                Log.WarnFormat("Invalid AnnounceMulticastSendPeriod from current application's default configuration. Setting default value = {0}", TroubleshooterWcfService.DefaultMulticastPeriod);
                multicastPeriod = TroubleshooterWcfService.DefaultMulticastPeriod;
            }

            string configUdpPort = ConfigurationManager.AppSettings["AnnounceMulticastPort"];
            int parsedPort;
            if (configUdpPort == null || !int.TryParse(configUdpPort, out parsedPort))
            {
                Log.WarnFormat("Invalid AnnounceMulticastPort from current application's default configuration. Setting default value = {0}", TroubleshooterWcfService.DefaultMulticastPort);
                multicastPort = TroubleshooterWcfService.DefaultMulticastPort;
            }
            else
            {
                // A parsed value replaces the default unchanged.
                multicastPort = parsedPort;
            }

            string configAnnounceMulticastIpAddress = ConfigurationManager.AppSettings["AnnounceMulticastIPAddress"];
            // There are two fallbacks: missing or unparsable text, and a valid address that fails
            // the IPv4 multicast check.
            if (configAnnounceMulticastIpAddress == null ||
                !IPAddress.TryParse(configAnnounceMulticastIpAddress, out multicastIpAddress))
            {
                Log.WarnFormat(
                    "Invalid AnnounceMulticastIPAddress from current application's default configuration. Setting default value = {0}", TroubleshooterWcfService.DefaultMulticastIpAddress);
                multicastIpAddress = IPAddress.Parse(TroubleshooterWcfService.DefaultMulticastIpAddress);
            }
            else if (!multicastIpAddress.IsMulticastIpv4())
            {
                Log.WarnFormat(
                    "AnnounceMulticastIPAddress from current application's default configuration not multicast ipv4 address. Setting default value = {0}", TroubleshooterWcfService.DefaultMulticastIpAddress);
                multicastIpAddress = IPAddress.Parse(TroubleshooterWcfService.DefaultMulticastIpAddress);
            }

            // A new thread is a foreground thread by default, so it keeps running until stopEvent
            // is set.
            wcfServiceWorkingThread = new Thread(TroubleshooterThread);
            wcfServiceWorkingThread.Start(stopEvent);
        }

        protected override void StopServices()
        {
            stopEvent.Set();
            // Join returns false after ten seconds, and the stop then carries on while the thread
            // is left running.
            if (!wcfServiceWorkingThread.Join(StopingWcfServiceThreadTimeout))
            {
                Log.Error("Unable to stop Troubleshooter thread gracefully");
            }
            Log.Info("Troubleshooter service stopped");
        }

        private void TroubleshooterThread(object obj)
        {
            Log.Info("Troubleshooter thread started");

            var stopAppEvent = (ManualResetEvent)obj;
            // WaitOne returns true once the event is set, which ends the loop. Otherwise it times
            // out after the current delay and the loop is called again.
            while (!stopAppEvent.WaitOne(wcfServiceTimeout, false))
            {
                try
                {
                    TroubleshooterWcfService.TroubleshooterServiceLoop(stopAppEvent, multicastPeriod, multicastIpAddress.ToString(), multicastPort);
                }
                catch (Exception e)
                {
                    // Exceptions are logged and swallowed, so a failing loop is retried after the
                    // next, longer delay. A normal return is retried too.
                    Log.Error(e.Message, e);
                }
                // Trace: the delay goes 1, 2, 4, …, 512 seconds. 512 is under 600, so it doubles
                // once more to 1024 seconds and then stays there.
                if (wcfServiceTimeout < wcfServiceTimeoutLimit)
                {
                    wcfServiceTimeout += wcfServiceTimeout;
                }
                Log.InfoFormat("Next wcfServiceTimeout will be {0} seconds", wcfServiceTimeout.TotalSeconds);
            }
            Log.Info("Troubleshooter thread stopped");
        }

        protected override void Dispose(bool disposing)
        {
            // components holds only the container made in InitializeComponent; the base class then
            // releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ServiceName = "TroubleshooterWindowsService";
        }

        #endregion
    }
}
