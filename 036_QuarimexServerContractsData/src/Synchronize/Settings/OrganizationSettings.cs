/*
 * Holds organization-wide settings: name, smallest currency denomination, currency code, check-in
 * and POS sync modes, and flags for encryption, external pay desk and guest-category masks.
 * Identity, name, money and mode members have protected setters and are set by the constructor or
 * by deserialization.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[DataContract, MessagePackObject]
	public class OrganizationSettings
	{
		/// <summary>
		/// Unlike every other member here, Id is not required, so a payload without it leaves
		/// Guid.Empty.
		/// </summary>
		[Key(0), DataMember(Name = "id", IsRequired = false)]
		public Guid Id { get; protected set; }

		[Key(1), DataMember(Name = "name", IsRequired = true)]
		public string Name { get; protected set; }

		[Key(2), DataMember(Name = "minimumDenomination", IsRequired = true)]
		public decimal MinimumDenomination { get; protected set; }

		[Key(3), DataMember(Name = "currencyIsoName", IsRequired = true)]
		public string CurrencyIsoName { get; protected set; }

		[Key(4), DataMember(Name = "guestsCheckinMode", IsRequired = true)]
		public GuestsCheckinMode GuestsCheckinMode { get; protected set; }

		[Key(5), DataMember(Name = "posSyncMode", IsRequired = true)]
		public PosSyncMode PosSyncMode { get; protected set; }

		[Key(6), DataMember(Name = "encryptionEnabled", IsRequired = true)]
		public bool EncryptionEnabled { get; set; }

		[Key(7), DataMember(Name = "useExternalPayDesk", IsRequired = true)]
		public bool UseExternalPayDesk { get; set; }

        /// <summary>
        /// The setter is internal, so only code in this assembly can change the mode after
        /// construction; the member is optional and falls back to the enum's default when absent.
        /// </summary>
        [Key(8), DataMember(Name = "guestCategoryMasksMode", IsRequired = false)]
        public GuestCategoryMasksMode GuestCategoryMasksMode { get; internal set; }

		/// <summary>
		/// Takes encryptionEnabled before posSyncMode, the reverse of their Key order, so
		/// positional callers must follow the parameter list, not the property order.
		/// </summary>
		public OrganizationSettings(Guid id, string name, decimal minimumDenomination, string currencyIsoName, GuestsCheckinMode guestsCheckinMode, bool encryptionEnabled, PosSyncMode posSyncMode, bool useExternalPayDesk, GuestCategoryMasksMode guestCategoryMasksMode)
		{
			Id = id;
			Name = name;
			MinimumDenomination = minimumDenomination;
			CurrencyIsoName = currencyIsoName;
			GuestsCheckinMode = guestsCheckinMode;
			EncryptionEnabled = encryptionEnabled;
			PosSyncMode = posSyncMode;
			UseExternalPayDesk = useExternalPayDesk;
            GuestCategoryMasksMode = guestCategoryMasksMode;
        }

		public OrganizationSettings()
		{
		}
	}
}
