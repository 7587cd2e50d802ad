/*
 * Links a program id to a guest category id, using camelCase wire names.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class GuestCategoryProgramLink
	{
		[DataMember(IsRequired=true, Name="programId")]
		public Guid ProgramId
		{
			get;
			set;
		}

		[DataMember(IsRequired=true, Name="guestCategoryId")]
		public Guid GuestCategoryId
		{
			get;
			set;
		}
	}
}
