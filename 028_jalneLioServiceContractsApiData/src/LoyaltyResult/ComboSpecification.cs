/*
 * Defines one combo: the action it came from, an optional category, a name, the kind and size of
 * price modification, an active flag and a date window, suggestion and modifier settings, its
 * groups and a sort order. Only the groups array is null-checked; nullable members use null for a
 * value that is not set.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class ComboSpecification
    {
        public ComboSpecification(Guid sourceActionId, Guid? categoryId, string name, ComboPriceModificationType priceModificationType, decimal priceModification, bool? isActive, string startDate, string expirationDate, int? lackingGroupsToSuggest, bool? includeModifiers, ComboGroup[] groups, int sortOrder)
        {
            SourceActionId = sourceActionId;
            CategoryId = categoryId;
            Name = name;
            PriceModificationType = priceModificationType;
            PriceModification = priceModification;
            IsActive = isActive;
            // Dates are kept as strings and are neither parsed nor validated here, so their format
            // is whatever the producer sends.
            StartDate = startDate;
            ExpirationDate = expirationDate;
            // The nullable int and bools distinguish an absent value from 0 or false.
            LackingGroupsToSuggest = lackingGroupsToSuggest;
            IncludeModifiers = includeModifiers;
            // The only guarded argument: null groups throw, while an empty array is accepted.
            Groups = groups ?? throw new ArgumentNullException(nameof(groups));
            SortOrder = sortOrder;
        }
        
        [DataMember(Name = "sourceActionId")]
        public Guid SourceActionId { get; private set; }

        [DataMember(Name = "categoryId")]
        public Guid? CategoryId { get; private set; }

        [DataMember(Name = "name")]
        public string Name { get; private set; }

        [DataMember(Name = "priceModificationType")]
        public ComboPriceModificationType PriceModificationType { get; private set; }

        [DataMember(Name = "priceModification")]
        public decimal PriceModification { get; private set; }

        [DataMember(Name = "isActive")]
        public bool? IsActive { get; private set; }

        [DataMember(Name = "startDate")]
        public string StartDate { get; private set; }

        [DataMember(Name = "expirationDate")]
        public string ExpirationDate { get; private set; }

        [DataMember(Name = "lackingGroupsToSuggest")]
        public int? LackingGroupsToSuggest { get; private set; }

        [DataMember(Name = "includeModifiers")]
        public bool? IncludeModifiers { get; private set; }

        [DataMember(Name = "groups")]
        public ComboGroup[] Groups { get; private set; }
        
        /// <summary>
        /// A plain int with no range check; equal values across specifications are allowed.
        /// </summary>
        [DataMember(Name = "sortOrder")]
        public int SortOrder { get; private set; }
    }
}
