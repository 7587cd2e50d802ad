/*
 * Picks the installer service implementation: with no installer URL it builds a file-based service
 * that receives the web interface URL, otherwise a URL-based service whose installer and RC URLs
 * get the brand installer name appended.
 */
using jalneLio.Common;
using Loyalty.Brand.Resources;

namespace jalneLio.Service.Misc.PosInstaller
{
	public class PosInstallerServiceFactory
	{
		/// <summary>
		/// Read once from brand resources when the type initializes.
		/// </summary>
		private static readonly string PosInstallerName = BrandResourcesHelper.GetString("PosInstallerName");

		private readonly string privateRsaKey;
		private readonly string daldeZaWebInterfaceUrl;
		private string posInstallerUrl;
		private string posInstallerRcUrl;
		private readonly SharedSettings<bool> posAutoUpdateEnabled;
		private readonly SharedSettings<bool> updateNewPosesImmediately;

		public PosInstallerServiceFactory(string privateRsaKey, string daldeZaWebInterfaceUrl, string posInstallerUrl, string posInstallerRcUrl, SharedSettings<bool> posAutoUpdateEnabled, SharedSettings<bool> updateNewPosesImmediately)
		{
			this.privateRsaKey = privateRsaKey;
			this.daldeZaWebInterfaceUrl = daldeZaWebInterfaceUrl;
			this.posInstallerUrl = posInstallerUrl;
			this.posInstallerRcUrl = posInstallerRcUrl;
			this.posAutoUpdateEnabled = posAutoUpdateEnabled;
			this.updateNewPosesImmediately = updateNewPosesImmediately;
		}


		public IPosInstallerService Create()
		{
			if (posInstallerUrl.IsNullOrEmpty())
				return new PosInstallerFromFileService(privateRsaKey, daldeZaWebInterfaceUrl, posAutoUpdateEnabled, updateNewPosesImmediately);

			// Appends to the fields themselves, so each further Create call adds the name again,
			// e.g. base + name + name on the second call.
			posInstallerUrl += PosInstallerName;
			posInstallerRcUrl += PosInstallerName;
			return new PosInstallerFromUrlService(privateRsaKey, posInstallerUrl, posInstallerRcUrl, posAutoUpdateEnabled, updateNewPosesImmediately);
		}
	}
}
