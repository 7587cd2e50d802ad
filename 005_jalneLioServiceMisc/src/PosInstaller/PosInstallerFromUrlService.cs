/*
 * Describes POS installers hosted at two URLs, one for the release and one for the release
 * candidate. Each is downloaded to a temporary file, its MSI product version and RSA signature are
 * read, and the file is deleted. Init, under a lock, replaces both infos. UpdateState runs Init on
 * a task, and the base timer repeats it hourly. Installer bytes are not served from this service.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using jalneLio.Common;

namespace jalneLio.Service.Misc.PosInstaller
{
	public sealed class PosInstallerFromUrlService : BasePosInstallerService
	{
		private readonly object lockObj = new object();

		private PosInstallerInfo posInstallerInfo;
		private PosInstallerInfo rcPosInstallerInfo;

		public PosInstallerFromUrlService(
			string privateRsaKey,
			string posInstallerUrl,
			string posInstallerRcUrl,
			SharedSettings<Boolean> posAutoUpdateEnabled, 
			SharedSettings<Boolean> updateNewPosesImmediately)
			: base(privateRsaKey, posAutoUpdateEnabled, updateNewPosesImmediately)
		{
			DownloadUrl = posInstallerUrl;
			DownloadRcUrl = posInstallerRcUrl;
		}

		public override bool IsLocatedExternally => true;

		public override PosInstallerInfo PosInstallerInfo => posInstallerInfo;
		public override PosInstallerInfo RcPosInstallerInfo => rcPosInstallerInfo;

		public override string GetPosInstallerSignature()
		{
			return posInstallerInfo?.Signature;
		}

		protected override void Init()
		{
			lock (lockObj)
			{
				// Logs the old state before the downloads and the new state after them.
				Log.Debug($"Init of {nameof(PosInstallerFromUrlService)} started. State = {PosInstallerInfo}.\n Release candidate state = {RcPosInstallerInfo}.");
				posInstallerInfo = GetPosInstallerInfo(DownloadUrl);
				// Both downloads run one after the other inside the lock, so a concurrent Init
				// waits for the whole pair.
				rcPosInstallerInfo = GetPosInstallerInfo(DownloadRcUrl, isReleaseCandidate: true);
				Log.Debug($"Init of {nameof(PosInstallerFromUrlService)} finished. State = {PosInstallerInfo}.\n Release candidate state = {RcPosInstallerInfo}.");
			}
		}

		private PosInstallerInfo GetPosInstallerInfo(string downloadUrl, bool isReleaseCandidate = false)
		{
			// GetTempFileName creates an empty file, which DownloadFile then overwrites.
			var fileName = Path.GetTempFileName();
			Log.Debug("fileName is " + fileName);
			try
			{
				using (var client = new WebClient())
				{
					client.DownloadFile(new Uri(downloadUrl), fileName);
				}
				// FileVersionInfo doesn't work correctly with msi
				var version = PosInstallerVersionReader.GetProductVersion(fileName);

				Log.Debug($"PosInstaller version is {version}");
				return new PosInstallerInfo(
					SecurityHelper.CalculateRsaSignatureFromFile(PrivateRsaKey, fileName),
					true,
					downloadUrl,
					version,
					isReleaseCandidate);
			}
			catch (Exception ex)
			{
				// A failure in the URI, the download, the version read or the signing is logged
				// and turned into a not-found info with version 0.0, so one bad URL does not stop
				// Init.
				Log.Error("Cannot download or read POS installer by " + downloadUrl, ex);
				return new PosInstallerInfo(
					null,
					false,
					downloadUrl,
					new Version(0, 0),
					isReleaseCandidate);
			}
			finally
			{
				// Runs after both success and failure; delete errors are only logged.
				TryDeleteFile(fileName);
			}
		}

		private string DownloadUrl { get; }

		private string DownloadRcUrl { get; }

		public override byte[] GetPosInstallerFileContent()
		{
			// Clients fetch the installer from DownloadUrl, the same URL carried in
			// PosInstallerInfo.
			throw new NotSupportedException("Installer must be downloaded directly from " + DownloadUrl);
		}

		public override void UpdateState()
		{
			Task.Factory.StartNew(Init);
		}

		private void TryDeleteFile(string fileName)
		{
			try
			{
				if (File.Exists(fileName))
				{
					File.Delete(fileName);
				}
			}
			catch (Exception ex)
			{
				Log.Error("Cannot delete file " + fileName, ex);
			}
		}
	}
}
