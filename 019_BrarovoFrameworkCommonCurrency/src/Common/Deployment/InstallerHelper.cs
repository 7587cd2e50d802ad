using System.IO;
using Microsoft.Win32;

namespace Brarovo.Common.Deployment
{
    /// <summary>
    /// Installed braratro products as their installers record them: key
    /// HKLM\SOFTWARE\braratro\(product), value InstallationFolder (under Mono: its registry
    /// emulation). A product counts as installed when that folder exists.
    /// </summary>
    public static class InstallerHelper
    {
        private const string ProductsKey = @"SOFTWARE\braratro";
        private const string InstallationFolderValue = "InstallationFolder";

        public static bool IsFrontInstalled => GetInstallationFolder("Front") != null;

        public static bool IsOfficeInstalled => GetInstallationFolder("BackOffice") != null;

        public static bool IsChainOfficeInstalled => GetInstallationFolder("ChainOffice") != null;

        public static bool IsServerInstalled => RmsServerInstallationFolder != null;

        public static bool IsChainServerInstalled => ChainServerInstallationFolder != null;

        /// <summary>Install folder of the RMS server, null when it is not installed.</summary>
        public static string RmsServerInstallationFolder => GetInstallationFolder("RmsServer");

        /// <summary>Install folder of the Chain server, null when it is not installed.</summary>
        public static string ChainServerInstallationFolder => GetInstallationFolder("ChainServer");

        private static string GetInstallationFolder(string product)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(ProductsKey + @"\" + product))
            {
                var folder = key?.GetValue(InstallationFolderValue) as string;
                return !string.IsNullOrEmpty(folder) && Directory.Exists(folder) ? folder : null;
            }
        }
    }
}
