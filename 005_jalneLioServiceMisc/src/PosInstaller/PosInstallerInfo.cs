/*
 * Read-only snapshot of one installer: its signature, whether it was found, its download URL, its
 * version and a release-candidate flag.
 */
using System;

namespace jalneLio.Service.Misc.PosInstaller
{
	public class PosInstallerInfo
	{
		private Version version;
		public Version Version 
		{
			// Throws instead of returning null. The services shown pass version 0.0 for an
			// installer that was not found.
			get => version ?? throw new InvalidOperationException("You must be sure that file exists and version is set.");
			private set => version = value;
		}
		public string Signature { get; private set; }
		public bool IsFound { get; private set; }
		public string DownloadUrl { get; private set; }
		public bool IsReleaseCandidate { get; private set; }

		public override string ToString()
		{
			var result = $"{nameof(IsFound)}:{IsFound}, {nameof(DownloadUrl)}:{DownloadUrl}, {nameof(IsReleaseCandidate)}:{IsReleaseCandidate}";
			// Version and signature are added only when the installer was found, which keeps the
			// throwing getter from being reached for missing installers.
			if (IsFound)
			{
				result += $", {nameof(Version)}:{Version}, {nameof(Signature)}:{Signature}";
			}
			return result;
		}

		public PosInstallerInfo(string signature, bool isFound, string downloadUrl, Version version, bool isReleaseCandidate = false)
		{
			Signature = signature;
			IsFound = isFound;
			DownloadUrl = downloadUrl;
			Version = version;
			IsReleaseCandidate = isReleaseCandidate;
		}
	}
}
