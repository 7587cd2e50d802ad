/*
 * Base DataContract for threshold-based settings, generic over an item type derived from
 * AbstractThresholdSettingsItem, so subclasses keep typed item lists. It holds shared footer
 * texts, a guest category selection mode and rank reset options. Every member is optional on
 * deserialization, so absent values stay null, false or the type default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using daldeZa.Common;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [DataContract]
    public abstract class AbstractThresholdSettings<TItem> where TItem : AbstractThresholdSettingsItem
    {
        /// <summary>
        /// Not initialized, so Items stays null when it is never set or absent from the payload.
        /// </summary>
        [DataMember(IsRequired = false)]
        public IList<TItem> Items { get; set; }

        [DataMember(IsRequired = false)]
        public string FooterForUnknownUser { get; set; }

        [DataMember(IsRequired = false)]
        public string FooterForKnownUser { get; set; }

        [DataMember(IsRequired = false)]
        public string BillFooterForKnownUser { get; set; }

        [DataMember(IsRequired = false)]
        public string Name { get; set; }

        [DataMember(IsRequired = false)]
        public bool ForGuestsWithoutCategories { get; set; }

        [DataMember(IsRequired = false)]
        public GuestCategoriesSelectType GuestCategoriesSelectType { get; set; }

        [DataMember(IsRequired = false)]
        public Guid Id { get; set; }
        
        [DataMember(IsRequired = false)]
        public bool InformAboutRankResetBySms { get; set; }

        [DataMember(IsRequired = false)]
        public string RankResetMessage { get; set; }

        [DataMember(IsRequired = false)]
        public RankResetMethodType RankResetMethod { get; set; }
    }
}
