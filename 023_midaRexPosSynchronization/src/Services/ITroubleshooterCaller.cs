using System;
using Quarimex.Pos.Synchronization.Services;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>
    /// A connection to the local Troubleshooter service, which runs signed installers for the POS.
    /// </summary>
    public interface ITroubleshooterCaller : IDisposable
    {
        bool IsAlive();

        RunApplicationResult RunApplication(string filePath, string signature, string commandLineParameters);
    }
}
