using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Shared id contract for business users and API clients, so either can be recorded as the
	/// actor.
	/// </summary>
	public interface IBizUserOrApiClient
	{
		Guid Id { get; }
	}

	public enum CorruptedRevisionAbortReason
	{
		None = 0,
		Exception,
		TypeNotFount,
		TooManyEntities
	}

	/// <summary>
	/// Bit flags stored in one byte. CardAndPhone is 3, so test single modes with bit masks, not
	/// equality.
	/// </summary>
	[Flags]
	public enum GuestsCheckinMode : byte
	{
		None = 0,
		Card = 1,
		Phone = 2,
		/// <summary>
		/// Bit 4 stays taken. Giving it a new meaning would change how stored values that contain
		/// it are read.
		/// </summary>
		[Obsolete]
		FindFaceId = 4,
		CardAndPhone = Card | Phone
	}

	public interface ICompany
	{
		short Id { get; }
	}

	/// <summary>
	/// Gives the company entity itself on top of its id link.
	/// </summary>
	public interface ICompanyEntity : ICompanyIdLinkedEntity
	{
		Company Company { get; }
	}

	/// <summary>
	/// Minimal guest data needed to send a notification.
	/// </summary>
	public interface IGuestForNotification
	{
		Guid LoginEntryId { get; }

		string Phone { get; }

		bool? ShouldReceiveLoyaltyInfo { get; }
	}

	public interface IGuestForRms
	{
		DateTime? Birthday { get; }

		string Comment { get; }

		string CultureName { get; }

		string Email { get; }

		Guid? ExternalId { get; }

		string FavouriteDish { get; }

		string FirstName { get; }

		string LastName { get; }

		Guid LoginEntryId { get; }

		bool IsDeleted { get; }

		string MiddleName { get; }

		string NickName { get; }

		string Phone { get; }

		long Revision { get; }

		Sex Sex { get; }

		PersonalDataConsentStatus ConsentStatus { get; }

		bool Anonymized { get; }

		bool? ShouldReceivePromoActionsInfo { get; }

		bool? ShouldReceiveOrderStatusInfo { get; }

		bool? ShouldReceiveLoyaltyInfo { get; }

		/// <summary>
		/// Saves date of personal data consent received
		/// </summary>
		DateTime? PersonalDataConsentFrom { get; }

		/// <summary>
		/// Saves date of personal data consent completion
		/// </summary>
		DateTime? PersonalDataConsentTo { get; }

		/// <summary>
		/// Saves date of personal data consent received (For staying compatible with another side)
		/// </summary>
		DateTime? PersonalDataProcessingFrom { get; }
		
		/// <summary>
		/// Saves date of personal data consent completion (For staying compatible with another side)
		/// </summary>
		DateTime? PersonalDataProcessingTo { get; }
	}

	/// <summary>
	/// The values run in order from ids only (0), through the two converting states (1 and 2), to
	/// masks only (3). Code that checks categories must handle both converting states.
	/// </summary>
	public enum GuestCategoryMasksUsage : byte
	{
		/// <summary>
		/// Only categories ids and ignores masks
		/// </summary>
		Disabled = 0,

		/// <summary>
		/// Converting guests from ids to masks.
		/// Ignores masks when checking for personal categories on serveice or ui level and...
		/// ...add logic in importing and uo functions to pay attention to this limitation.
		/// </summary>
		ConvertingToMasks = 1,

		/// <summary>
		/// Converting guests from masks to ids.
		/// </summary>
		ConvertingToLinks = 2,

		/// <summary>
		/// Only categories masks.
		/// </summary>
		Enabled = 3
	}
}
