/*
 * Holds POS settings for one organization: an optional offline threshold and a combo auto-pickup
 * flag, all three members required in both serializers.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract, ProtoContract]
	public sealed class PosSettings
	{
		// ReSharper disable once UnusedMember.Local
		PosSettings()
		{
		}

		/// <summary>
		/// The only public way to build an instance. The private parameterless constructor above is
		/// left for serializers.
		/// </summary>
		public PosSettings(Guid organizationId, TimeSpan? offlineThreshold, bool comboAutoPickupEnabled)
		{
			OrganizationId = organizationId;
			OfflineThreshold = offlineThreshold;
			ComboAutoPickupEnabled = comboAutoPickupEnabled;
		}

		[DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
		public TimeSpan? OfflineThreshold { get; set; }

		[DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
		public bool ComboAutoPickupEnabled { get; set; }
	}
}
