/*
 * Serves the POS installer from a local file whose path is read from a shared constant. Init,
 * under a lock, reads the file's product version and RSA signature into posInstallerInfo.
 * GetPosInstallerFileContent caches the bytes in memory and marks the cache with a sibling
 * ".cachedLock" file. UpdateState deletes that marker before running Init again in the background,
 * so the next content request rereads the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using jalneLio.Common;

namespace jalneLio.Service.Misc.PosInstaller
{
	public sealed class PosInstallerFromFileService : BasePosInstallerService
	{
		private readonly string daldeZaWebInterfaceUrl;

		private byte[] posInstallerFileContent;

		/// <summary>
		/// Evaluated on every access rather than stored, so each Init uses the current location.
		/// </summary>
		private string PosInstallerFullPath => CommonConstants.PosInstallerLocation.Value;

		private string CachedLockFullPath => PosInstallerFullPath + ".cachedLock";
		
		private readonly object lockObj = new object();

		private PosInstallerInfo posInstallerInfo;

		public PosInstallerFromFileService(
			string privateRsaKey,
			string daldeZaWebInterfaceUrl,
			SharedSettings<Boolean> posAutoUpdateEnabled, 
			SharedSettings<Boolean> updateNewPosesImmediately)
			: base(privateRsaKey, posAutoUpdateEnabled, updateNewPosesImmediately)
		{
			this.daldeZaWebInterfaceUrl = daldeZaWebInterfaceUrl;
		}

		public override string GetPosInstallerSignature()
		{
			return posInstallerInfo?.Signature;
		}

		protected override void Init()
		{
			lock (lockObj)
			{
				posInstallerInfo = GetPosInstallerInfo();
			}
		}

		private PosInstallerInfo GetPosInstallerInfo()
		{
			var isFileFound = File.Exists(PosInstallerFullPath);
			// A missing file yields version 0.0 and a null signature. A product version string
			// that Version.Parse rejects throws out of Init.
			var version = isFileFound
				? Version.Parse(FileVersionInfo.GetVersionInfo(PosInstallerFullPath).ProductVersion)
				: new Version(0, 0);
			var signature = string.IsNullOrEmpty(PrivateRsaKey) || !isFileFound
				? null
				: SecurityHelper.CalculateRsaSignatureFromFile(PrivateRsaKey, PosInstallerFullPath);
			// This is plain concatenation, so the configured base URL must end with a slash.
			var downloadUrl = daldeZaWebInterfaceUrl + "About/DownloadPosInstaller";
			return new PosInstallerInfo(signature, isFileFound, downloadUrl, version);
		}

		public override byte[] GetPosInstallerFileContent()
		{
			if (!posInstallerInfo.IsFound)
			{
				var message = $"Couldn't find installer in folder {PosInstallerFullPath}";
				Log.Warn(message);
				throw new InvalidOperationException(message);
			}

			// The cached bytes are reused only while both they and the marker file exist, so
			// deleting the marker forces a reread from disk.
			if (posInstallerFileContent != null && File.Exists(CachedLockFullPath))
			{
				return posInstallerFileContent;
			}

			posInstallerFileContent = File.ReadAllBytes(PosInstallerFullPath);
			// Creates an empty marker file and closes its handle at once.
			using (File.Create(CachedLockFullPath))
			{
				
			}
			
			return posInstallerFileContent;
		}

		public override void UpdateState()
		{
			// The marker is removed before the refresh, so content requested afterwards is read
			// again from the possibly replaced file.
			if (File.Exists(CachedLockFullPath))
			{
				File.Delete(CachedLockFullPath);
			}
			Task.Factory.StartLong(Init);
		}

		public override bool IsLocatedExternally => false;

		public override PosInstallerInfo PosInstallerInfo => posInstallerInfo;

		public override PosInstallerInfo RcPosInstallerInfo => posInstallerInfo;
	}
}
