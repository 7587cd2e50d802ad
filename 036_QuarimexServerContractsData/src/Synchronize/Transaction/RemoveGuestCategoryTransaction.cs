using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Removes a guest category, carrying the category id and an action id.
	/// </summary>
	[DataContract]
	public class RemoveGuestCategoryTransaction : Transaction
	{
		public RemoveGuestCategoryTransaction(Guid id, Guid guestCategoryId, DateTimeOffset createdOn) : base(id, createdOn)
		{
			GuestCategoryId = guestCategoryId;
		}

		public RemoveGuestCategoryTransaction()
		{
		}

		[DataMember(Name = "guestCategoryId")]
		public Guid GuestCategoryId { get; set; }

		/// <summary>
		/// Non-nullable here, unlike SetGuestCategoryTransaction's, and the constructor leaves it
		/// as Guid.Empty unless set afterwards.
		/// </summary>
		[DataMember(Name = "actionId")]
		public Guid ActionId { get; set; }
	}
}
