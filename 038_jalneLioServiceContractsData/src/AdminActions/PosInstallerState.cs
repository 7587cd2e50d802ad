/*
 * State of one POS installer build: its version, signature, whether it was found and where to
 * download it; PosInstallerServiceState holds two of these, for the current and the
 * release-candidate builds.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class PosInstallerState
	{
		/// <summary>
		/// Private constructor for serializers; the public setters still allow changes after
		/// construction.
		/// </summary>
		private PosInstallerState()
		{
		}

		public PosInstallerState(string version, string signature, bool isFound, string downloadUrl)
		{
			Version = version;
			Signature = signature;
			IsFound = isFound;
			DownloadUrl = downloadUrl;
		}

		[ProtoMember(1)]
		[DataMember]
		public string Version { get; set; }

		[ProtoMember(2)]
		[DataMember]
		public string Signature { get; set; }

		[ProtoMember(3)]
		[DataMember]
		public bool IsFound { get; set; }

		[ProtoMember(4)]
		[DataMember]
		public string DownloadUrl { get; set; }
	}
}
