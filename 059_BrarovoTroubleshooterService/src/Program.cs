/*
 * Configures logging and then hands control to the helper that runs the troubleshooter service
 * either under the service manager or as a console program.
 */
using System;
using System.IO;
using Brarovo.Framework.Common;

namespace Brarovo.Troubleshooter.Service
{
    /// <summary>
    /// Service-application class
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Start of service-application
        /// </summary>
        private static void Main()
        {
            // Logging is set up from log4net.config in the executable's folder before the service
            // object exists, so startup messages go through it. The second path is a folder under
            // the roaming application-data directory.
            LogFactory.Instance.ConfigureFromConfig(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config"),
                                                    Path.Combine(
                                                        Environment.GetFolderPath(
                                                            Environment.SpecialFolder.ApplicationData),
                                                        "braratro",
                                                        "Troubleshooter"));
            // Blocks until the service or console session ends. The helper logs any exception
            // thrown there and does not rethrow it.
            WindowsServiceHelper.RunAsServiceOrConsole<TroubleshooterWindowsService>();
        }
    }
}
