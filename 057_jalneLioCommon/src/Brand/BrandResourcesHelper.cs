using System.Collections.Generic;

namespace Loyalty.Brand.Resources
{
    /// <summary>
    /// Brand-dependent strings looked up by name (like a resource file); an unknown name gives null.
    /// </summary>
    public static class BrandResourcesHelper
    {
        private static readonly Dictionary<string, string> Strings = new Dictionary<string, string>
        {
            // File name of the POS server installer, e.g. in the server's download folder.
            { "PosInstallerName", BrandInfo.PosServerProductName + "Setup.exe" }
        };

        public static string GetString(string name)
        {
            return name != null && Strings.TryGetValue(name, out var value) ? value : null;
        }
    }
}
