/*
 * A configuration key, value and optional description exchanged as a data contract and as
 * protobuf.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class ConfigSettingValue
	{
		public ConfigSettingValue()
		{
		}

		public ConfigSettingValue(string key, string value, string description = null)
		{
			Key = key;
			Value = value;
			Description = description;
		}

		/// <summary>
		/// Has neither DataMember nor ProtoMember, so it is lost on both serialization paths and
		/// lives only in process.
		/// </summary>
		[ProtoIgnore]
		public string Group { get; set; }

		[DataMember]
		[ProtoMember(1)]
		public string Key { get; set; }

		[DataMember]
		[ProtoMember(2)]
		public string Value { get; set; }

		[DataMember]
		[ProtoMember(3)]
		public string Description { get; set; }

		/// <summary>
		/// Key "Timeout" and Value "30" give "Timeout:30"; Description and Group are left out.
		/// </summary>
		public override string ToString()
		{
			return Key + ":" + Value;
		}
	}
}
