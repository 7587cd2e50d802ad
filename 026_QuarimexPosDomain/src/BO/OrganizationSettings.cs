/*
 * Per-organization settings: currency and minimum denomination, check-in, sync and category mask
 * modes, encryption flags and the external pay desk switch.
 */
using System;
using System.Globalization;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO {

    public class OrganizationSettings : BaseEntity {
        public virtual Guid? OrganizationId { get; set; }
        public virtual string Name { get; set; }
        public virtual decimal MinimumDenomination { get; set; }
        public virtual string CurrencyIsoName { get; set; }
        public virtual GuestsCheckinMode GuestsCheckinMode { get; set; }
        public virtual PosSyncMode PosSyncMode { get; set; }
        public virtual GuestCategoryMasksMode GuestCategoryMasksMode { get; set; }
        public virtual bool EncryptionEnabled { get; set; }
        public virtual bool LocalDataEncrypted { get; set; }
        public virtual bool UseExternalPayDesk { get; set; }
        /// <summary>
        /// Computed, not stored. An exact, case-sensitive match on "RUB" gives "ru-RU". Anything
        /// else, including null or "rub", gives the current UI culture name.
        /// </summary>
        public virtual string CultureName { get { return CurrencyIsoName == "RUB" ? "ru-RU" : CultureInfo.CurrentUICulture.Name; } }
    }
}
