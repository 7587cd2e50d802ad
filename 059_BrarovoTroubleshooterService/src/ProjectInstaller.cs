using JetBrains.Annotations;
using System.Configuration.Install;

namespace Brarovo.Troubleshooter.Service
{
    [UsedImplicitly]
    public sealed partial class ProjectInstaller : Installer
    {
    }
}
