/*
 * Holds a per-company state record keyed to a marketing campaign action id. It pairs a required
 * LastExecutionDate with two optional markers, LastGuestWhenCreated and LastSpecificLoginInfoId.
 * It is exported as a data contract and can also be read by name. The three accessor members share
 * one order: inherited Id and Revision, then the five declared properties.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
    [DataContract]
    public class PeriodicMarketingCampaignActionExecutionInfo : CompanyExportDataContract
    {
        #region Properties

        [DataMember]
        public Guid MarketingCampaignActionId { get; set; }

        /// <summary>
        /// A required DateTime, unlike the two markers below: an instance that never had it
        /// assigned exports DateTime.MinValue here, while an unset marker exports null.
        /// </summary>
        [DataMember]
        public DateTime LastExecutionDate { get; set; }

        [DataMember]
        public DateTime? LastGuestWhenCreated { get; set; }

        [DataMember]
        public Guid? LastSpecificLoginInfoId { get; set; }

        [DataMember]
        public short CompanyId { get; set; }

        #endregion

        /// <summary>
        /// A marker without a value returns null, and a set one returns a boxed DateTime or Guid.
        /// Names are matched case-sensitively, and anything unmatched throws.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(MarketingCampaignActionId):
                    return MarketingCampaignActionId;
                case nameof(LastExecutionDate):
                    return LastExecutionDate;
                case nameof(LastGuestWhenCreated):
                    return LastGuestWhenCreated;
                case nameof(LastSpecificLoginInfoId):
                    return LastSpecificLoginInfoId;
                case nameof(CompanyId):
                    return CompanyId;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {this.GetType().Name} contract.");
            }
        }

        private static readonly string[] propertyNames = new string[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(MarketingCampaignActionId),
            nameof(LastExecutionDate),
            nameof(LastGuestWhenCreated),
            nameof(LastSpecificLoginInfoId),
            nameof(CompanyId),
        };

        /// <summary>
        /// Records DateTime? and Guid? for the two markers, so a consumer knows null is a valid
        /// value for those names and a plain DateTime or Guid for the rest.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes =
            new System.Collections.Generic.Dictionary<string, Type>()
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(MarketingCampaignActionId), typeof(Guid) },
                { nameof(LastExecutionDate), typeof(DateTime) },
                { nameof(LastGuestWhenCreated), typeof(DateTime?) },
                { nameof(LastSpecificLoginInfoId), typeof(Guid?) },
                { nameof(CompanyId), typeof(short) },
            };

        public override string[] GetPropertyNames() => propertyNames;
        public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
    }
}
