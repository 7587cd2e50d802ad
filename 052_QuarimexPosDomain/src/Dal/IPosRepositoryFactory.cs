/*
 * Plain data and entity classes for the point-of-sale domain: a wallet balance result, API client
 * credentials, card masks, combo categories, guests, guest categories, guest-to-category links,
 * guest-to-POS links, cards and marketing campaigns with their actions. Guest category membership
 * appears both as bits in Guest.CategoriesMask, each contributed by one GuestCategory.Mask, and as
 * GuestCategoryBinding objects pairing a guest with a category. GuestCategory.ValidateMask is the
 * shared check that a category mask is either empty or passes the one-bit test; Guest calls it
 * before adding or removing a category bit.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Counter;
using Quarimex.Pos.Domain.BO.Coupon;
using Quarimex.Pos.Domain.BO.Monitoring;
using CommonServiceLocator;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;

namespace Quarimex.Pos.Domain.Dal
{
	/// <summary>
	/// Result object pairing a wallet and a user wallet id with a decimal balance;
	/// IUserWalletRepository.GetWalletWithBalanceForGuest returns it.
	/// </summary>
	public class UserWalletBalanceInfo
	{
		public Wallet Wallet
		{
			get;
			set;
		}

		public System.Guid UserWalletId
		{
			get;
			set;
		}

		public decimal Balance
		{
			get;
			set;
		}
	}
}
namespace Quarimex.Pos.Domain.BO
{
	/// <summary>
	/// API client credentials: a user name and a password hash. Outside derived types the name is
	/// set only by the public constructor, while the hash stays publicly settable; the protected
	/// constructor leaves both null.
	/// </summary>
	public class ApiClient : BaseEntity
	{
		public virtual string UserName
		{
			get;
			protected set;
		}

		public virtual string PasswordHash
		{
			get;
			set;
		}

		protected ApiClient()
		{
		}

		public ApiClient(string userName, string passwordHash)
		{
			UserName = userName;
			PasswordHash = passwordHash;
		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	/// <summary>
	/// Card mask string with a sort order and logical-deletion fields.
	/// </summary>
	public class CardMask : BaseSyncedRevisionEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
	{
		public virtual string Mask
		{
			get;
			set;
		}

		public virtual int SortOrder
		{
			get;
			set;
		}

		public virtual bool IsDeleted
		{
			get;
			set;
		}

		public virtual System.DateTime? WhenDeleted
		{
			get;
			set;
		}

		protected CardMask()
		{
		}

		/// <summary>
		/// Only the id is assigned here; Mask stays null and SortOrder zero until set.
		/// </summary>
		public CardMask(System.Guid id)
		{
			this.Id = id;
		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	public class ComboCategory : BaseEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
	{
		public virtual string Name
		{
			get;
			set;
		}

		public virtual bool IsDeleted
		{
			get;
			set;
		}

		public virtual System.DateTime? WhenDeleted
		{
			get;
			set;
		}

		/// <summary>
		/// Formats as the name followed by the id in parentheses, for example "Drinks (id)".
		/// </summary>
		public override string ToString()
		{
			return $"{Name} ({Id})";
		}

		protected ComboCategory()
		{
		}

		public ComboCategory(System.Guid id) : base(id)
		{

		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	/// <summary>
	/// Guest entity with personal fields, order dates, registration data and a category bit mask.
	/// </summary>
	public class Guest : BaseSyncedRevisionEntity
	{
		private string terminalId;

		public Guest()
		{
			// Creation time is stamped from SystemTime.Now when the object is constructed.
			WhenCreated = SystemTime.Now;
		}

		public virtual bool IsDeleted
		{
			get;
			set;
		}

		public virtual bool IsDirty
		{
			get;
			set;
		}

		protected virtual System.DateTime WhenCreated
		{
			get;
			set;
		}

		public virtual System.Guid? MainServerId
		{
			get;
			set;
		}

		/// <summary>
		/// Name, LastName, Phone, Email and Birthday all carry EncryptedColumnAttribute with size
		/// 512; Comment does not.
		/// </summary>
		[EncryptedColumnAttribute(512)]
		public virtual string Name
		{
			get;
			set;
		}

		[EncryptedColumnAttribute(512)]
		public virtual string LastName
		{
			get;
			set;
		}

		[EncryptedColumnAttribute(512)]
		public virtual string Phone
		{
			get;
			set;
		}

		[EncryptedColumnAttribute(512)]
		public virtual string Email
		{
			get;
			set;
		}

		public virtual string Comment
		{
			get;
			set;
		}

		[EncryptedColumnAttribute(512)]
		public virtual System.DateTime? Birthday
		{
			get;
			set;
		}

		public virtual System.DateTime? LastProcessedOrderDate
		{
			get;
			set;
		}

		public virtual System.DateTime? FirstOrderDate
		{
			get;
			set;
		}

		public virtual System.DateTime? RegisteredDate
		{
			get;
			set;
		}

		public virtual jalneLio.Common.Enums.Sex Sex
		{
			get;
			set;
		}

		/// <summary>
		/// Bit set of the guest's categories; TryAddCategoryToMask sets bits with OR and
		/// TryRemoveCategoryFromMask clears them with AND NOT.
		/// </summary>
		public virtual long CategoriesMask
		{
			get;
			set;
		}

		public virtual jalneLio.Common.Enums.SourceOfChange RegistrationSource
		{
			get;
			set;
		}

		public virtual System.Guid? ReferrerId
		{
			get;
			set;
		}

		/// <summary>
		/// The setter keeps null as null and passes any other value through Cut(255) before storing
		/// it.
		/// </summary>
		public virtual string TerminalId
		{
			get
			{
				return terminalId;
			}
			set
			{
				terminalId = value?.Cut(255);
			}
		}

		public virtual jalneLio.Common.Enums.PersonalDataConsentStatus ConsentStatus
		{
			get;
			set;
		}

		public override string ToString()
		{
			return $"{Name} ({Id}, {Phone}, {MainServerId})";
		}

		/// <summary>
		/// True when the category's mask shares any bit with CategoriesMask; a null category throws
		/// when Mask is read.
		/// </summary>
		public virtual bool IsInCategory(GuestCategory category)
		{
			return (category.Mask & CategoriesMask) != 0;
		}

		/// <summary>
		/// With a multi-bit mask this is true if any one of its bits is set, for example mask 6
		/// against CategoriesMask 2 gives true.
		/// </summary>
		public virtual bool IsInCategory(long mask)
		{
			return (mask & CategoriesMask) != 0;
		}

		/// <summary>
		/// An empty category mask returns false without validation, a mask failing ValidateMask
		/// throws, and an already present bit returns false. Example: CategoriesMask 5 (binary
		/// 101), category mask 2: 2 &amp; 5 is 0, so the mask becomes 7 and the result is true.
		/// </summary>
		public virtual bool TryAddCategoryToMask(GuestCategory category)
		{
			long mask = category.Mask;
			if (mask == 0)
			{
				return false;
			}
			GuestCategory.ValidateMask(mask, checkNotEmpty: true);
			if (IsInCategory(mask))
			{
				return false;
			}
			CategoriesMask |= mask;
			return true;
		}

		/// <summary>
		/// Mirrors TryAddCategoryToMask: empty masks and absent bits return false. Example:
		/// CategoriesMask 7, category mask 4: 4 &amp; 7 is 4, so the mask becomes 7 &amp; ~4, which
		/// is 3, and the result is true.
		/// </summary>
		public virtual bool TryRemoveCategoryFromMask(GuestCategory category)
		{
			long mask = category.Mask;
			if (mask == 0)
			{
				return false;
			}
			GuestCategory.ValidateMask(mask, checkNotEmpty: true);
			if (!IsInCategory(mask))
			{
				return false;
			}
			CategoriesMask &= ~mask;
			return true;
		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	/// <summary>
	/// Guest category whose Mask is the bit it contributes to Guest.CategoriesMask.
	/// </summary>
	public class GuestCategory : BaseEntity
	{
		public virtual bool IsActive
		{
			get;
			set;
		}

		public virtual bool IsDeleted
		{
			get;
			set;
		}

		public virtual string Name
		{
			get;
			set;
		}

		/// <summary>
		/// Outside derived types, Mask changes only through UpdateMask and NullifyMask.
		/// </summary>
		public virtual long Mask
		{
			get;
			protected set;
		}

		public virtual bool IsDefaultForNewGuests
		{
			get;
			set;
		}

		protected GuestCategory()
		{
		}

		public GuestCategory(System.Guid id, string name) : base(id)
		{
			Name = name;
		}

		/// <summary>
		/// For a deleted category the empty-mask check is turned off even when checkNotEmpty is
		/// true, so a deleted category may be given mask 0; a multi-bit mask still throws before
		/// Mask is changed.
		/// </summary>
		public virtual void UpdateMask(long newMask, bool checkNotEmpty)
		{
			ValidateMask(newMask, checkNotEmpty && !IsDeleted);
			Mask = newMask;
		}

		/// <summary>
		/// Skips validation; with mask 0 the Guest mask methods return false and IsInCategory is
		/// false for this category.
		/// </summary>
		public virtual void NullifyMask()
		{
			Mask = 0L;
		}

		/// <summary>
		/// Zero throws only when checkNotEmpty is set and is otherwise accepted; a non-zero mask
		/// must pass BitwiseHelper.CheckOnlyOneBitIsSet.
		/// </summary>
		public static void ValidateMask(long mask, bool checkNotEmpty)
		{
			if (mask == 0)
			{
				if (checkNotEmpty)
				{
					throw new System.ArgumentException("Guest category mask can't be empty.", "mask");
				}
				return;
			}
			if (!BitwiseHelper.CheckOnlyOneBitIsSet(mask))
			{
				// The message shows the mask in binary, for example 6 appears as 110.
				throw new System.ArgumentException("Guest category mask contains more than one valuable bit: " + System.Convert.ToString(mask, 2) + ".", "mask");
			}
		}

		public override string ToString()
		{
			// An inactive category gets "<not active>" appended right after the closing
			// parenthesis.
			return $"{Name} ({Id}){(IsActive ? "" : "<not active>")}";
		}
	}
}
namespace Quarimex.Pos.Domain.BO
{
	/// <summary>
	/// Logically deletable link between one guest and one guest category.
	/// </summary>
	public class GuestCategoryBinding : BaseEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
	{
		public virtual Guest Guest
		{
			get;
			set;
		}

		public virtual GuestCategory GuestCategory
		{
			get;
			set;
		}

		public virtual bool IsDeleted
		{
			get;
			set;
		}

		public virtual System.DateTime? WhenDeleted
		{
			get;
			set;
		}

		protected GuestCategoryBinding()
		{
		}

		public GuestCategoryBinding(Guest guest, GuestCategory guestCategory)
		{
			// Both references are required; a null argument throws ArgumentNullException before
			// anything is assigned.
			Guest = guest ?? throw new System.ArgumentNullException("guest");
			GuestCategory = guestCategory ?? throw new System.ArgumentNullException("guestCategory");
		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	/// <summary>
	/// Immutable pairing of a guest id with a card's track and number, as returned by
	/// IGuestRepository.GetGuestIdByCard.
	/// </summary>
	public class GuestIdWithCard
	{
		public System.Guid GuestId
		{
			get;
		}

		public string Track
		{
			get;
		}

		public string Number
		{
			get;
		}

		public GuestIdWithCard(System.Guid guestId, string track, string number)
		{
			GuestId = guestId;
			Track = track;
			Number = number;
		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	/// <summary>
	/// Link between a guest and a status, identified by an int id.
	/// </summary>
	public class GuestToPosLink : BaseGenericEntity<int>
	{
		/// <summary>
		/// Overridden with an empty body, so the entity itself never generates an id.
		/// </summary>
		public override void GenerateIdIfEmpty()
		{

		}

		public virtual Guest Guest
		{
			get;
			protected set;
		}

		public virtual GuestToPosLinkStatus Status
		{
			get;
			set;
		}

		protected GuestToPosLink()
		{
		}

		public GuestToPosLink(Guest guest, GuestToPosLinkStatus status)
		{
			Guest = guest;
			Status = status;
		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	/// <summary>
	/// Card bound to a guest; Track is encrypted and marked NotNull, Number is encrypted and may be
	/// null.
	/// </summary>
	public class MagnetCard : BaseSyncedRevisionEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
	{
		public virtual Guest Guest
		{
			get;
			set;
		}

		[EncryptedColumnAttribute(512, NotNull = true)]
		public virtual string Track
		{
			get;
			set;
		}

		[EncryptedColumnAttribute(512)]
		public virtual string Number
		{
			get;
			set;
		}

		public virtual bool IsDeleted
		{
			get;
			set;
		}

		public virtual System.DateTime? WhenDeleted
		{
			get;
			set;
		}

		protected MagnetCard()
		{
		}

		public MagnetCard(string track, string number, Guest guest)
		{
			Track = track;
			Number = number;
			Guest = guest;
		}

		/// <summary>
		/// Builds a card with a known id and modification hash; the hash argument is stored into
		/// LastModifiedHash.
		/// </summary>
		public MagnetCard(System.Guid id, string track, string number, Guest guest, bool isDeleted, int lastModifiedHashMain)
		{
			Id = id;
			Track = track;
			Number = number;
			Guest = guest;
			LastModifiedHash = lastModifiedHashMain;
			// The deletion flag is handed to MarkDeleted rather than assigned to IsDeleted here.
			this.MarkDeleted(isDeleted);
		}
	}
}
namespace Quarimex.Pos.Domain.BO{

	/// <summary>
	/// Marketing campaign with a validity period, an optional hold campaign id, a program and its
	/// action-condition bindings.
	/// </summary>
	public class MarketingCampaign : BaseSyncedRevisionEntity
	{
		public MarketingCampaign()
		{
			// Bindings starts as an empty list, so a newly constructed campaign never has a null
			// collection.
			Bindings = new System.Collections.Generic.List<MarketingCampaignActionConditionBinding>();
		}

		public virtual bool CanHoldMoney
		{
			get;
			set;
		}

		public virtual bool IsActive
		{
			get;
			set;
		}

		public virtual string Name
		{
			get;
			set;
		}

		public virtual System.DateTime PeriodFrom
		{
			get;
			set;
		}

		public virtual System.DateTime? PeriodTo
		{
			get;
			set;
		}

		public virtual System.Guid? HoldCampaignId
		{
			get;
			set;
		}

		/// <summary>
		/// Returns HoldCampaignId or throws ArgumentNullException naming HoldCampaignId when it is
		/// null.
		/// </summary>
		public virtual System.Guid HoldCampaignIdOrThrow
		{
			get
			{
				System.Guid? holdCampaignId = HoldCampaignId;
				if (!holdCampaignId.HasValue)
				{
					throw new System.ArgumentNullException("HoldCampaignId");
				}
				return holdCampaignId.GetValueOrDefault();
			}
		}

		public virtual string NameForUser
		{
			get;
			set;
		}

		public virtual string BillComment
		{
			get;
			set;
		}

		public virtual Program Program
		{
			get;
			set;
		}

		public virtual System.Collections.Generic.IList<MarketingCampaignActionConditionBinding> Bindings
		{
			get;
			set;
		}

		public override string ToString()
		{
			return $"{Name} ({Id})";
		}
	}
}
namespace Quarimex.Pos.Domain.BO
{
	/// <summary>
	/// Campaign action holding a type name and a settings string for a binding; nothing here parses
	/// either value.
	/// </summary>
	public class MarketingCampaignAction : BaseEntity
	{
		public virtual MarketingCampaignActionConditionBinding Binding
		{
			get;
			set;
		}

		public virtual string TypeName
		{
			get;
			set;
		}

		public virtual string Settings
		{
			get;
			set;
		}

		public MarketingCampaignAction()
		{
		}
	}
}
