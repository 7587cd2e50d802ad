using Brarovo.Common.Deployment;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Server logs stored under the braratroChain folder in the archive.
    /// </summary>
    public sealed class ChainServerLogsCollector : ServerLogsBaseCollector
    {
        public ChainServerLogsCollector()
            : base(InstallerHelper.ChainServerInstallationFolder, "braratroChain")
        {
        }
    }
}
