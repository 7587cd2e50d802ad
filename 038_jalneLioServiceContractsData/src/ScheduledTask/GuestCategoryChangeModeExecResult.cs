/*
 * Result of a guest category change task: the creation time and id it reached.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public class GuestCategoryChangeModeExecResult
	{
		/// <summary>
		/// The wire names are fixed in camelCase, so renaming these properties does not change the
		/// serialized form.
		/// </summary>
		[DataMember(Name = "processedCreationDate")]
		public DateTime ProcessedCreationDate { get; set; }

		[DataMember(Name = "processedSpecificLoginInfoId")]
		public Guid ProcessedSpecificLoginInfoId { get; set; }
	}
}
