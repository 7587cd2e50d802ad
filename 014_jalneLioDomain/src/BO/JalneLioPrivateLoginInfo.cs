/*
 * Holds one guest's personal data within a company: contact details, names, birthday, notification
 * preferences and personal-data consent dates, linked to a login entry and a specific login info
 * by both reference and id. The constructor copies the company and ids from the given
 * SpecificLoginInfo, turns all three notification flags on, stamps the registration time and then
 * routes phone and culture through SetPhone and SetCulture. Phone and IsAnonymous change only
 * together through SetPhone, and the stored culture is always one of
 * CultureHelper.AvailableCultures. UpdateFromIfEmpty merges another record into this one by
 * filling only fields that are still blank.
 */
using System;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Объект с частной (конфиденциальной) инфомацией гостя
	/// </summary>
	public class JalneLioPrivateLoginInfo : BaseSyncedRevisionEntity, IEvreRiaCompanyEntity, ICompanyGuestLinkedEntity, IGuestForRms, ICompanyExportEntity
	{
		protected JalneLioPrivateLoginInfo()
		{
		}

		/// <summary>
		/// specificLoginInfo and its LoginEntry must be non-null because their members are read
		/// directly. An empty phone makes the guest anonymous, and a null or unknown culture falls
		/// back to the first available culture.
		/// </summary>
		public JalneLioPrivateLoginInfo( SpecificLoginInfo specificLoginInfo, string phone, string cultureName, PersonalDataConsentStatus consentStatus = PersonalDataConsentStatus.None)
		{
            // The three flags start as true rather than null, so UpdateFromIfEmpty cannot
            // overwrite them on a freshly built record.
            ShouldReceivePromoActionsInfo = true;
            ShouldReceiveOrderStatusInfo = true;
            ShouldReceiveLoyaltyInfo = true;
			LoginEntry			   = specificLoginInfo.LoginEntry;
			LoginEntryId		   = specificLoginInfo.LoginEntry.Id;
			SpecificLoginInfoId    = specificLoginInfo.Id;
			Company				   = specificLoginInfo.Company;
			whenRegistered         = SystemTime.Now;

			SetPhone(phone);
			SetCulture(cultureName);
			ConsentStatus = consentStatus;
		}

		public virtual Company Company { get; protected set; }

		/// <summary>
		/// CompanyId is read through Company, so a record loaded without its Company throws here.
		/// </summary>
		public virtual short CompanyId => Company.Id;

		public virtual JalneLioLoginEntry LoginEntry { get; set; }

		public virtual JalneLioLoginEntry Referrer { get; protected set; }

		public virtual Guid? ReferrerId { get; set; }

		public virtual string FirstName { get; set; }

		public virtual string MiddleName { get; set; }

		public virtual string LastName { get; set; }

		private DateTime? birthday;
		public virtual DateTime? Birthday
		{
			get => birthday;
			set
			{
				// A null birthday skips both range checks. Only the date part is compared, so any
				// time of day on a boundary date is accepted.
				if ( value != null )
				{
					if ( value.Value.Date < CommonConstants.MinBirthdayDate )
						throw new ArgumentOutOfRangeException( "value", value, $"Birthday date should not be earlier than {CommonConstants.MinBirthdayDate}" );

					if ( value.Value.Date > CommonConstants.MaxBirthdayDate )
						throw new ArgumentOutOfRangeException( "value", value, $"Birthday date should not be later than {CommonConstants.MaxBirthdayDate}" );
				}

				birthday = value;
			}
		}

		public virtual Sex Sex { get; set; }

		public virtual string Email { get; set; }

		public virtual string Comment { get; set; }

		public virtual string Phone { get; protected set; }

		public virtual Guid? ExternalId { get; set; }

		public virtual bool? ShouldReceiveLoyaltyInfo { get; set; }

		public virtual bool? ShouldReceivePromoActionsInfo { get; set; }

		public virtual bool? ShouldReceiveOrderStatusInfo { get; set; }

		public virtual DateTime? PersonalDataConsentFrom { get; set; }

		public virtual DateTime? PersonalDataConsentTo { get; set; }

		public virtual DateTime? PersonalDataProcessingFrom { get; set; }

		public virtual DateTime? PersonalDataProcessingTo { get; set; }

		public virtual bool IsAnonymous { get; protected set; }

		public virtual PersonalDataConsentStatus ConsentStatus { get; set; }

		public virtual bool Anonymized { get; set; }

		private string cultureName;
		private DateTime whenRegistered;

		public virtual DateTime WhenRegistered
		{
			get => whenRegistered;
			set => whenRegistered = value;
		}

		public virtual string NickName { get; set; }

		public virtual string FavouriteDish { get; set; }

		public virtual string UserData { get; set; }

		/// <summary>
		/// A null value throws, but any other value not in AvailableCultures is silently replaced
		/// by AvailableCultures[0]. The constructor calls SetCulture directly, so a null culture
		/// passed there gets the fallback instead of an exception.
		/// </summary>
		public virtual string CultureName
		{
			get => cultureName;
			set
			{
				if ( value==null)
					throw new ArgumentNullException( "value" );

				SetCulture( value );
			}
		}

		public virtual string Password { get; set; }

		public virtual bool IsDeleted { get; set; }

		public virtual DateTime? WhenDeleted { get; set; }

		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		public virtual Guid LoginEntryId { get; protected set; }
		public virtual Guid SpecificLoginInfoId { get; protected set; }

		/// <summary>
		/// Null or empty input (by the IsNullOrEmpty extension) stores a null Phone and marks the
		/// guest anonymous. Any other value is stored as given and clears the anonymous mark.
		/// </summary>
		public virtual void SetPhone(string value)
		{
			if ( value.IsNullOrEmpty() )
			{
				Phone = null;
				IsAnonymous = true;
			}
			else
			{
				Phone = value;
				IsAnonymous = false;
			}
		}

		/// <summary>
		/// Only Company is replaced, and CompanyId and OrganizationNetworkId follow because they
		/// are derived from it.
		/// </summary>
		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
		}

		/// <summary>
		/// privateGuestInfo must be non-null. A field is copied only when this record's value is
		/// null or empty, and Sex only when it is Unknown. Birthday goes through its validating
		/// setter. Phone, culture, consent status, nickname, favourite dish and password are never
		/// merged.
		/// </summary>
		public virtual void UpdateFromIfEmpty( JalneLioPrivateLoginInfo privateGuestInfo )
		{
			if ( string.IsNullOrEmpty( FirstName ) )
				FirstName = privateGuestInfo.FirstName;

			if ( string.IsNullOrEmpty( MiddleName ) )
				MiddleName = privateGuestInfo.MiddleName;

			if ( string.IsNullOrEmpty( LastName ) )
				LastName = privateGuestInfo.LastName;

			if ( Birthday == null )
				Birthday = privateGuestInfo.Birthday;

			if ( Sex == Sex.Unknown )
				Sex = privateGuestInfo.Sex;

			if ( string.IsNullOrEmpty( Email ) && !string.IsNullOrEmpty( privateGuestInfo.Email ) )
				Email = privateGuestInfo.Email.Trim();

			if ( string.IsNullOrEmpty( Comment ) )
				Comment = privateGuestInfo.Comment;

			if ( string.IsNullOrEmpty( UserData ) )
				UserData = privateGuestInfo.UserData;

			if ( ShouldReceivePromoActionsInfo == null )
				ShouldReceivePromoActionsInfo = privateGuestInfo.ShouldReceivePromoActionsInfo;

			if ( ShouldReceiveOrderStatusInfo == null )
				ShouldReceiveOrderStatusInfo = privateGuestInfo.ShouldReceiveOrderStatusInfo;

			if ( ShouldReceiveLoyaltyInfo == null )
				ShouldReceiveLoyaltyInfo = privateGuestInfo.ShouldReceiveLoyaltyInfo;

			if ( PersonalDataConsentFrom == null )
				PersonalDataConsentFrom = privateGuestInfo.PersonalDataConsentFrom;

			if ( PersonalDataConsentTo == null )
				PersonalDataConsentTo = privateGuestInfo.PersonalDataConsentTo;

			if ( PersonalDataProcessingFrom == null )
				PersonalDataProcessingFrom = privateGuestInfo.PersonalDataProcessingFrom;

			if ( PersonalDataProcessingTo == null )
				PersonalDataProcessingTo = privateGuestInfo.PersonalDataProcessingTo;
		}

		/// <summary>
		/// Membership is tested with Contains. For example, a culture absent from the list becomes
		/// AvailableCultures[0], so cultureName is never null after this call.
		/// </summary>
		private void SetCulture( string culture )
		{
			cultureName = culture != null && CultureHelper.AvailableCultures.Contains(culture) ? culture : CultureHelper.AvailableCultures[0];
		}

		public override string ToString()
		{
			return $"pliId={Id},leId={LoginEntryId}";
		}

		[CompanyExportIgnore]
		public virtual string FullName => string.Join( " ", LastName, FirstName, MiddleName ).Trim().Replace( "  ", " " );

		[CompanyExportIgnore]
		public virtual Guid AuditableEntityId => LoginEntryId;
	}
}
