using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract, ProtoContract]
    public class GuestCategoriesWithRestrictions
    {
        /// <summary>
        /// Null until set; the getter below never returns it as null.
        /// </summary>
        private List<GuestCategory> guestCategories;

        /// <summary>
        /// Creates and stores an empty list while the field is null, so items added to it before a set are
        /// kept.
        /// </summary>
        [DataMember(Name = "guestCategories", IsRequired = true), ProtoMember(1, IsRequired = true)]
        public List<GuestCategory> GuestCategories { get => guestCategories ?? (guestCategories = new List<GuestCategory>()); set => guestCategories = value; }

        /// <summary>
        /// Wire names are fixed by Name in camelCase, so renaming the property does not change the
        /// contract.
        /// </summary>
        [DataMember(Name = "isOvercome64LimitConfirmationRequired", IsRequired = true), ProtoMember(2, IsRequired = true)]
        public bool IsOvercome64LimitConfirmationRequired { get; set; }

        [DataMember(Name = "canNewCategoryBeCreated", IsRequired = true), ProtoMember(3, IsRequired = true)]
        public bool CanNewCategoryBeCreated { get; set; }
    }
}
