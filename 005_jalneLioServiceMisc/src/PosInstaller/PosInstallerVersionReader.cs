/*
 * Reads a PE file's product version with AsmResolver, going from the image's resource directory to
 * its version resource's fixed version info.
 */
using System;
using AsmResolver.PE;
using AsmResolver.PE.Win32Resources.Version;

namespace jalneLio.Service.Misc.PosInstaller
{
	internal static class PosInstallerVersionReader
	{
		public static Version GetProductVersion(string fileName)
		{
			var imageResourceDirectory = PEImage.FromFile(fileName).Resources;
			var versionResource = VersionInfoResource.FromDirectory(imageResourceDirectory);
			return versionResource.FixedVersionInfo.ProductVersion;
		}
	}
}
