/*
 * Read-only snapshot of an installer service: its name, auto-update and external-location flags,
 * states of the current and release-candidate installers, server version as text, a confirmation
 * flag and an optional next update time. All values come in through the one constructor, and
 * private setters keep them fixed afterwards.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class PosInstallerServiceState
    {
        public PosInstallerServiceState(string name, bool autoUpdateEnabled, PosInstallerState posInstallerState,
            PosInstallerState releaseCandidatePosInstallerState, bool isLocatedExternally, bool checkWhenServiceStarted, Version serverVersion, bool installerVersionIsConfirmed, DateTime? whenNextPosUpdate)
        {
            Name = name;
            AutoUpdateEnabled = autoUpdateEnabled;
            PosInstallerState = posInstallerState;
            ReleaseCandidatePosInstallerState = releaseCandidatePosInstallerState;
            IsLocatedExternally = isLocatedExternally;
            CheckWhenServiceStarted = checkWhenServiceStarted;
            // Stores the version as its string form, e.g. Version(1, 2, 3) gives "1.2.3"; a null
            // serverVersion throws NullReferenceException here.
            ServerVersion = serverVersion.ToString();
            InstallerVersionIsConfirmed = installerVersionIsConfirmed;
            WhenNextPosUpdate = whenNextPosUpdate;
        }

        [DataMember]
        public string Name { get; private set; }

        [DataMember]
        public bool AutoUpdateEnabled { get; private set; }

        /// <summary>
        /// Two installer states are kept side by side, each with its own version, signature, found
        /// flag and download link.
        /// </summary>
        [DataMember]
        public PosInstallerState PosInstallerState { get; private set; }

        [DataMember]
        public PosInstallerState ReleaseCandidatePosInstallerState { get; private set; }

        [DataMember]
        public bool IsLocatedExternally { get; private set; }

        [DataMember]
        public bool InstallerVersionIsConfirmed { get; private set; }

        [DataMember]
        public bool CheckWhenServiceStarted { get; private set; }

        [DataMember]
        public string ServerVersion { get; private set; }

        /// <summary>
        /// Nullable; the constructor passes the value through unchanged, so null is kept.
        /// </summary>
        [DataMember]
        public DateTime? WhenNextPosUpdate { get; private set; }
    }
}
