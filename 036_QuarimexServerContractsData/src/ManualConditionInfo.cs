/*
 * Manual condition description with an id, a caption and a dynamic discount flag.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	/// <summary>
	/// Shares the contract name manualCondition with ManualCondition, though its members differ.
	/// </summary>
	[DataContract(Name = "manualCondition")]
	public class ManualConditionInfo
	{
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "caption", IsRequired = true)]
		public string Caption { get; set; }

		[DataMember(Name = "isDynamicDiscount")]
		public bool IsDynamicDiscount { get; set; }
	}
}
