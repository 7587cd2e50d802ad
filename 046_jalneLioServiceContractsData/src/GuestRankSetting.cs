/*
 * Describes one guest rank: its name, a percent and a minimal sum. The members use explicit
 * camelCase wire names.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class GuestRankSetting
	{
		/// <summary>
		/// The only optional member. When absent, it stays Guid.Empty.
		/// </summary>
		[DataMember(Name="rankId", IsRequired=false)]
		public Guid RankId
		{
			get;
			set;
		}

		[DataMember(Name="rankName", IsRequired=true)]
		public string RankName
		{
			get;
			set;
		}

		[DataMember(Name="percent", IsRequired=true)]
		public decimal Percent
		{
			get;
			set;
		}

		[DataMember(Name="minimalSum", IsRequired=true)]
		public decimal MinimalSum
		{
			get;
			set;
		}
	}
}
