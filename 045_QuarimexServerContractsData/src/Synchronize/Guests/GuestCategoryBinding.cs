using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	/// <summary>
	/// For versions >= 40. Properties were deleted in version 0.2.* of braratroBonus package(contracts).
	/// </summary>
	[DataContract]
	[MessagePack.MessagePackObject()]
	public class GuestCategoryBinding
	{
		/// <summary>
		/// Used by deserializers; setters are protected so only serialization or the other
		/// constructor fills them.
		/// </summary>
		public GuestCategoryBinding()
		{
		}
		
		public GuestCategoryBinding(Guid guestId, Guid categoryId, bool isDeleted)
		{
			GuestId = guestId;
			CategoryId = categoryId;
			IsDeleted = isDeleted;
		}

		[DataMember(Name = "guestId", IsRequired = true)]
		[Key(0)]
		public Guid GuestId { get; protected set; }

		[DataMember(Name = "categoryId", IsRequired = true)]
		[Key(1)]
		public Guid CategoryId { get; protected set; }

		/// <summary>
		/// A binding with IsDeleted true removes that one category link; others for the guest stay
		/// untouched.
		/// </summary>
		[DataMember(Name = "isDeleted", IsRequired = true)]
		[Key(2)]
		public bool IsDeleted { get; protected set; }
	}

	/// <summary>
	/// This class is for BatchProcessResponse for versions &lt;40. We provide all non-deleted categories for 
	/// the guest. If he has no categories, empty array should be provided. If we provide only <c>GuestId</c>,
	/// POS will erase all categories it knew about this guest and this leads to serious erros.
	/// </summary>
	[DataContract]
	[Obsolete("This class is filled for old POS'es v<40 which expect the mapping of guest to all not deleted guest categories")]
	public class GuestCategoryBindings
	{
		/// <summary>
		/// CategoryIds must list every non-deleted category, and must be an empty array rather than
		/// null when there are none.
		/// </summary>
		public GuestCategoryBindings(Guid guestId, Guid[] categoryIds)
		{
			GuestId = guestId;
			CategoryIds = categoryIds;
		}

		/// <summary>
		/// No MessagePack attributes: this type only travels through the contract serializer.
		/// </summary>
		[DataMember(Name = "guestId", IsRequired = true)]
		public Guid GuestId { get; set; }

		[DataMember(Name = "categoryIds", IsRequired = true)]
		public Guid[] CategoryIds { get; set; }
	}
}
