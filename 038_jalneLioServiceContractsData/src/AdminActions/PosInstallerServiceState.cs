/*
 * Snapshot of a POS installer service: its name, auto-update and startup-check flags, the current
 * and release-candidate installer states, the server version and when the next POS update is due.
 * The constructor turns the server Version into its string form and stores the next-update time in
 * a GrpcDateTime field. Protobuf serializes that field under tag 9, while the data contract path
 * exposes the same value through the nullable DateTime property.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Service.Contracts.CommonGrpc.Data;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class PosInstallerServiceState
	{
		private PosInstallerServiceState()
		{
		}

		public PosInstallerServiceState(string name, bool autoUpdateEnabled, PosInstallerState posInstallerState, PosInstallerState releaseCandidatePosInstallerState, bool isLocatedExternally, bool checkWhenServiceStarted, Version serverVersion, bool installerVersionIsConfirmed, DateTime? whenNextPosUpdate)
		{
			Name = name;
			AutoUpdateEnabled = autoUpdateEnabled;
			PosInstallerState = posInstallerState;
			ReleaseCandidatePosInstallerState = releaseCandidatePosInstallerState;
			IsLocatedExternally = isLocatedExternally;
			CheckWhenServiceStarted = checkWhenServiceStarted;
			// Calls ToString on serverVersion directly, so a null version throws; a Version of
			// 1.2.3 is stored as "1.2.3".
			ServerVersion = serverVersion.ToString();
			InstallerVersionIsConfirmed = installerVersionIsConfirmed;
			WhenNextPosUpdate = whenNextPosUpdate;
		}

		[ProtoMember(1)]
		[DataMember]
		public string Name { get; private set; }

		[ProtoMember(2)]
		[DataMember]
		public bool AutoUpdateEnabled { get; private set; }

		[ProtoMember(3)]
		[DataMember]
		public PosInstallerState PosInstallerState { get; private set; }

		[ProtoMember(4)]
		[DataMember]
		public PosInstallerState ReleaseCandidatePosInstallerState { get; private set; }

		[ProtoMember(5)]
		[DataMember]
		public bool IsLocatedExternally { get; private set; }

		[ProtoMember(6)]
		[DataMember]
		public bool InstallerVersionIsConfirmed { get; private set; }

		[ProtoMember(7)]
		[DataMember]
		public bool CheckWhenServiceStarted { get; private set; }

		[ProtoMember(8)]
		[DataMember]
		public string ServerVersion { get; private set; }

		/// <summary>
		/// Backing field for WhenNextPosUpdate and the only form of that value protobuf sees; null
		/// when the time is absent.
		/// </summary>
		[ProtoMember(9)]
		[IgnoreDataMember]
		private GrpcDateTime whenNextPosUpdate;

		[ProtoIgnore]
		[DataMember]
		public DateTime? WhenNextPosUpdate
		{
			// Converts on every read, so a null field yields a null DateTime?.
			get => whenNextPosUpdate?.ToDateTime();
			// Converts a present value to GrpcDateTime through a conversion operator; a null value
			// clears the field.
			private set => whenNextPosUpdate = value.HasValue ? (GrpcDateTime)value.Value : null;
		}
	}
}
