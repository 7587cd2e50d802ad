using System.Threading.Tasks;
using jalneLio.Service.Contracts;

namespace jalneLio.Service.Misc.PosInstaller
{
    /// <summary>
    /// Hands the POS installer's state and the update info (installer signature, update time) to
    /// the POS servers.
    /// </summary>
    public interface IPosInstallerService
    {
        /// <summary>
        /// The installer's current state; null until the first refresh has finished.
        /// </summary>
        PosInstallerInfo PosInstallerInfo { get; }

        /// <summary>
        /// Update info for the POS server of the organization with the given CRM id.
        /// </summary>
        Task<PosUpdateInfo> GetPosUpdateInfoAsync(string crmId);
    }
}
