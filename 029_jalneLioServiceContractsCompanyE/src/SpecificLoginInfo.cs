/*
 * Holds one per-company record tied to a login entry, with creation and order dates, last visit
 * and registration details, a 64-bit category mask, and delivery and deletion flags, exported as a
 * data contract. Like the other export contracts, it pairs a switch-based GetPropertyValue with a
 * static name list and a static type table. All three must name the same members in the same
 * order: inherited Id and Revision, then the declared properties. RegistrationSource is the only
 * nullable enum here, so both its value and its type entry allow null.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
    [DataContract]
    public class SpecificLoginInfo : CompanyExportDataContract
    {
        #region Properties

        /// <summary>
        /// A plain int stored as given. Nothing here computes it from the other fields, so it
        /// changes only when a caller assigns it.
        /// </summary>
        [DataMember]
        public int LastModifiedHash { get; set; }

        [DataMember]
        public Guid LoginEntryId { get; set; }

        [DataMember]
        public DateTime WhenCreated { get; set; }

        /// <summary>
        /// Both order dates are nullable, so a record with no order dates carries null in each.
        /// Nothing here keeps FirstOrderDate earlier than LastProcessedOrderDate.
        /// </summary>
        [DataMember]
        public DateTime? FirstOrderDate { get; set; }

        [DataMember]
        public DateTime? LastProcessedOrderDate { get; set; }

        [DataMember]
        public short CompanyId { get; set; }

        [DataMember]
        public Guid? LastVisitedOrganizationId { get; set; }
        /// <summary>
        /// A long, so it offers 64 bit positions. GetPropertyValue returns it boxed as long and the
        /// type table says long, so a consumer that unboxes it straight to int gets an
        /// InvalidCastException.
        /// </summary>
        [DataMember]
        public long CategoriesMask { get; set; }
        
        [DataMember]
        public string EmployeeNumber { get; set; }
        
        [DataMember]
        public DateTime? LastSendSubscriptionSmsDate { get; set; }
        
        [DataMember]
        public DateTime? LastSendSubscriptionPushDate { get; set; }
        
        [DataMember]
        public bool IsDeleted { get; set; }
        
        [DataMember]
        public bool IsDelivery { get; set; }

        /// <summary>
        /// Nullable enum: when unset, GetPropertyValue returns null. When set, the value comes back
        /// boxed as SourceOfChange, because boxing a nullable that has a value boxes the underlying
        /// value.
        /// </summary>
        [DataMember]
        public SourceOfChange? RegistrationSource { get; set; }
        
        [DataMember]
        public Guid? RegistrationOrganizationId { get; set; }
        
        [DataMember]
        public string RegistrationSourceInfo { get; set; }

        #endregion

        /// <summary>
        /// Example: for a record whose CategoriesMask is 5, GetPropertyValue("CategoriesMask")
        /// returns a boxed long 5, while GetPropertyValue("categoriesMask") throws
        /// ArgumentOutOfRangeException because the string switch is case-sensitive.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(LastModifiedHash):
                    return LastModifiedHash;
                case nameof(LoginEntryId):
                    return LoginEntryId;
                case nameof(WhenCreated):
                    return WhenCreated;
                case nameof(FirstOrderDate):
                    return FirstOrderDate;
                case nameof(LastProcessedOrderDate):
                    return LastProcessedOrderDate;
                case nameof(CompanyId):
                    return CompanyId;
                case nameof(LastVisitedOrganizationId):
                    return LastVisitedOrganizationId;
                case nameof(CategoriesMask):
                    return CategoriesMask;
                case nameof(EmployeeNumber):
                    return EmployeeNumber;
                case nameof(LastSendSubscriptionSmsDate):
                    return LastSendSubscriptionSmsDate;
                case nameof(LastSendSubscriptionPushDate):
                    return LastSendSubscriptionPushDate;
                case nameof(IsDeleted):
                    return IsDeleted;
                case nameof(IsDelivery):
                    return IsDelivery;
                case nameof(RegistrationSource):
                    return RegistrationSource;
                case nameof(RegistrationOrganizationId):
                    return RegistrationOrganizationId;
                case nameof(RegistrationSourceInfo):
                    return RegistrationSourceInfo;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {this.GetType().Name} contract.");
            }
        }

        /// <summary>
        /// Same order as the switch, so a consumer can walk this list and call GetPropertyValue for
        /// each name to read every exported value.
        /// </summary>
        private static readonly string[] propertyNames = new string[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(LastModifiedHash),
            nameof(LoginEntryId),
            nameof(WhenCreated),
            nameof(FirstOrderDate),
            nameof(LastProcessedOrderDate),
            nameof(CompanyId),
            nameof(LastVisitedOrganizationId),
            nameof(CategoriesMask),
            nameof(EmployeeNumber),
            nameof(LastSendSubscriptionSmsDate),
            nameof(LastSendSubscriptionPushDate),
            nameof(IsDeleted),
            nameof(IsDelivery),
            nameof(RegistrationSource),
            nameof(RegistrationOrganizationId),
            nameof(RegistrationSourceInfo),
        };

        /// <summary>
        /// RegistrationSource is recorded here as SourceOfChange?, the nullable form. The boxed
        /// value from GetPropertyValue is either the plain enum or null, so a consumer comparing
        /// runtime types against this table must allow for the difference.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes =
            new System.Collections.Generic.Dictionary<string, Type>()
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(LastModifiedHash), typeof(int) },
                { nameof(LoginEntryId), typeof(Guid) },
                { nameof(WhenCreated), typeof(DateTime) },
                { nameof(FirstOrderDate), typeof(DateTime?) },
                { nameof(LastProcessedOrderDate), typeof(DateTime?) },
                { nameof(CompanyId), typeof(short) },
                { nameof(LastVisitedOrganizationId), typeof(Guid?) },
                { nameof(CategoriesMask), typeof(long) },
                { nameof(EmployeeNumber), typeof(string) },
                { nameof(LastSendSubscriptionSmsDate), typeof(DateTime?) },
                { nameof(LastSendSubscriptionPushDate), typeof(DateTime?) },
                { nameof(IsDeleted), typeof(bool) },
                { nameof(IsDelivery), typeof(bool) },
                { nameof(RegistrationSource), typeof(SourceOfChange?) },
                { nameof(RegistrationOrganizationId), typeof(Guid?) },
                { nameof(RegistrationSourceInfo), typeof(string) },
            };

        /// <summary>
        /// Returns the same shared array on every call, so treat it as read-only.
        /// </summary>
        public override string[] GetPropertyNames() => propertyNames;
        public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
    }
}
