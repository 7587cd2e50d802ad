using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Assigns a guest category, with an optional action id that the constructor sets directly.
	/// </summary>
	[DataContract]
	public class SetGuestCategoryTransaction : Transaction
	{
		[DataMember(Name = "guestCategoryId")]
		public Guid GuestCategoryId { get; set; }

		[DataMember(Name = "actionId")]
		public Guid? ActionId { get; set; }

		public SetGuestCategoryTransaction(Guid id, Guid categoryId, DateTimeOffset createdOn, Guid? actionId) : base(id, createdOn)
		{
			GuestCategoryId = categoryId;
			ActionId = actionId;
		}

		public SetGuestCategoryTransaction()
		{
		}
	}
}
