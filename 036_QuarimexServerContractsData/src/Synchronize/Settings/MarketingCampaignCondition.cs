using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	/// <summary>
	/// Describes one campaign condition with the same shape as an action: id, type name and an
	/// unparsed settings string, with virtual members that subclasses may override.
	/// </summary>
	[DataContract, MessagePackObject]
	public class MarketingCampaignCondition
	{
		[Key(0), DataMember(Name = "id", IsRequired = true)]
		public virtual Guid Id { get; set; }

		[Key(1), DataMember(Name = "typeName", IsRequired = true)]
		public virtual string TypeName { get; set; }

		[Key(2), DataMember(Name = "settings", IsRequired = true)]
		public virtual string Settings { get; set; }
	}
}
