/*
 * Records assigning a guest category, with an optional action id; the constructor's categoryId
 * feeds GuestCategoryId.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class SetGuestCategoryTransaction : Transaction
	{
		[DataMember(Name = "guestCategoryId")]
		public Guid GuestCategoryId { get; set; }

		/// <summary>
		/// Nullable here, unlike in RemoveGuestCategoryTransaction, so an absent value reads as
		/// null.
		/// </summary>
		[DataMember(Name = "actionId")]
		public Guid? ActionId { get; set; }

		public SetGuestCategoryTransaction(Guid id, Guid categoryId, DateTimeOffset createdOn, Guid? actionId, Guid? terminalGroupId)
			: base(id, createdOn, terminalGroupId)
		{
			GuestCategoryId = categoryId;
			ActionId = actionId;
		}

		public SetGuestCategoryTransaction()
		{
		}
	}
}
