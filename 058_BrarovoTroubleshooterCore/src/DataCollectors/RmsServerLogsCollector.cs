using Brarovo.Common.Deployment;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Server logs stored under the braratroRMS folder in the archive.
    /// </summary>
    public sealed class RmsServerLogsCollector : ServerLogsBaseCollector
    {
        public RmsServerLogsCollector()
            : base(InstallerHelper.RmsServerInstallationFolder, "braratroRMS")
        {
        }
    }
}
