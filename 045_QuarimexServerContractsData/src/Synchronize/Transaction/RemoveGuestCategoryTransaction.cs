/*
 * Records removing a guest category; the constructor sets only the category id and the terminal
 * group.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class RemoveGuestCategoryTransaction : Transaction
	{
		public RemoveGuestCategoryTransaction(Guid id, Guid guestCategoryId, DateTimeOffset createdOn, Guid? terminalGroupId)
			: base(id, createdOn, terminalGroupId)
		{
			GuestCategoryId = guestCategoryId;
		}

		public RemoveGuestCategoryTransaction()
		{
		}
		[DataMember(Name = "guestCategoryId")]
		public Guid GuestCategoryId { get; set; }

		/// <summary>
		/// Non-nullable and not set by the constructor, so it reads as Guid.Empty unless assigned.
		/// </summary>
		[DataMember(Name = "actionId")]
		public Guid ActionId { get; set; }
	}
}
