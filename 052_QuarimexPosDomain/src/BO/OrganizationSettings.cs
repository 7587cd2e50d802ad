namespace Quarimex.Pos.Domain.BO
{
    using System;
    using System.Globalization;

    using global::jalneLio.Common.Domain.BO.DB;
    using global::jalneLio.Common.Enums;

    /// <summary>
    /// Represents a settings of the organization.
    /// </summary>
    public class OrganizationSettings : BaseEntity
    {
        /// <summary>
        /// Gets or sets the id of the organization.
        /// </summary>
        public virtual Guid? OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the name of organization.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets the minimum denomination of the currency. (1 for Rubles).
        /// </summary>
        public virtual decimal MinimumDenomination { get; set; }

        /// <summary>
        /// Gets or sets the amount of digits after the decimal point of a currency (2 for Rubles, checkout decimals length).
        /// </summary>
        public virtual int DecimalPartLength { get; set; }

        /// <summary>
        /// Gets or sets the name of the base iso-currency (RUB for Rubles, etc).
        /// </summary>
        public virtual string CurrencyIsoName { get; set; }

        /// <summary>
        /// Gets or sets the mode of heckin guests.
        /// </summary>
        public virtual GuestsCheckinMode GuestsCheckinMode { get; set; }

        /// <summary>
        /// Gets or sets the mode for the pos synchronization
        /// </summary>
        public virtual PosSyncMode PosSyncMode { get; set; }

        /// <summary>
        /// Gets or sets the mode of guest category masks
        /// </summary>
        public virtual GuestCategoryMasksMode GuestCategoryMasksMode { get; set; }

        /// <summary>
        /// Gets or sets the default culture of the organization for the current organization.
        /// That settings is used until more exact information is available (from selected POS client configuration).
        /// This information is used when translating exception details and for other purposes.
        /// </summary>
        public virtual string CultureName 
        {
            // Only the exact string "RUB" maps to a fixed culture. Any other value, including
            // null, uses the UI culture of the current thread, so the result can differ between
            // threads.
            get { return this.CurrencyIsoName == "RUB" ? "ru-RU" : CultureInfo.CurrentUICulture.Name; }
        }

        /// <summary>
        /// Specifies is encryption of local DB used or not
        /// </summary>
        public virtual bool EncryptionEnabled { get; set; }

        /// <summary>
        /// Specifies whether local guest database encrypted or not
        /// </summary>
        public virtual bool LocalDataEncrypted { get; set; }

        /// <summary>
        /// Specifies that external data pay desk is used
        /// </summary>
        public virtual bool UseExternalPayDesk { get; set; }

        /// <summary>
        /// If true then on guests exchange tries to load new guests from Main
        /// </summary>
        public virtual bool RequestNewGuestsDataFromMain { get; set; }

        /// <summary>
        /// Gets a time zone id of the current organization.
        /// </summary>
        public virtual string OrganizationTimeZoneId { get; set; }      

        /// <summary>
        /// Gets a time zone id of the current pattern organization.
        /// </summary>
        public virtual string PatternOrganizationTimeZoneId { get; set; }
     
        /// <summary>
        /// If true then only guests with matching card masks will be created after scanning new card.
        /// </summary>
        public virtual bool AllowRegistrationOnlyForCardMasksMatchingGuests { get; set; }

        /// <summary>
        /// When the guests counters were recalculated last time.
        /// This setting is used to understand when the inconsistent values in caches should be
        /// removed and the recalculate operation should be performed again. This value should be set during counters recalculate (best) or after it.
        /// This setting is not specific for clients. Only database is relevant. 
        /// </summary>
        public virtual DateTime? LastCountersRecalculateDate { get; set; }

        /// <summary>
        /// Allows checks in offline mode without connections to Main
        /// </summary>
        public virtual bool IsStandaloneMode { get; set; }
    }
}
