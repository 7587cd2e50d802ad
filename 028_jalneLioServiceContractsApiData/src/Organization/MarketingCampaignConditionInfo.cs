/*
 * Condition entry with settings, a type name and a checksum. Settings, TypeName and CheckSum are
 * required on deserialization, but the constructor sets only Id and the first two, so CheckSum
 * stays null until it is assigned through its setter.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
	public class MarketingCampaignConditionInfo
	{
		public MarketingCampaignConditionInfo(Guid? id, string settings, string typeName)
		{
			Id = id;
			Settings = settings;
			TypeName = typeName;
		}

		[DataMember(Name = "id")]
		public Guid? Id { get; set; }

		[DataMember(Name = "settings", IsRequired = true)]
		public string Settings { get; set; }

		[DataMember(Name = "typeName", IsRequired = true)]
		public string TypeName { get; set; }

		[DataMember(Name = "checkSum", IsRequired = true)]
		public string CheckSum { get; set; }
	}
}
