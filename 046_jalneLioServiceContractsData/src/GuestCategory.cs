/*
 * A data contract for a guest category, carrying its flags and source. Every member is required
 * and has an explicit camelCase wire name.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class GuestCategory
	{
		/// <summary>
		/// Wire names differ from property names, so a payload must use "isDefaultForNewGuests" and
		/// not "IsDefaultForNewGuests". Renaming a property leaves the wire format unchanged.
		/// </summary>
		[DataMember(IsRequired=true, Name="id")]
		public Guid Id { get; set; }

		[DataMember(IsRequired=true, Name="name")]
		public string Name { get; set; }

		[DataMember(IsRequired=true, Name="isActive")]
		public bool IsActive { get; set; }

		[DataMember(IsRequired=true, Name="isDefaultForNewGuests")]
		public bool IsDefaultForNewGuests { get; set; }

		[DataMember(IsRequired=true, Name="isDeleted")]
		public bool IsDeleted { get; set; }

		[DataMember(IsRequired=true, Name="source")]
		public GuestCategorySource Source { get; set; }

		[DataMember(IsRequired=true, Name="isRank")]
		public bool IsRank { get; set; }

		/// <summary>
		/// Leaves out IsDeleted and IsRank.
		/// </summary>
		public override string ToString()
		{
			return String.Format("Id:{0}, Name:{1}, IsActive:{2}, IsDefaultForNewGuests:{3}, Source:{4}", Id, Name, IsActive, IsDefaultForNewGuests, Source);
		}
	}
}
