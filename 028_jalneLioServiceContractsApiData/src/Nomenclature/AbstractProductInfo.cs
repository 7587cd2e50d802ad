/*
 * Defines the API data contract for a product: price, nutrition values, grouping ids, per-terminal
 * sale bans and prices, and attached modifiers, on top of the inherited tree-entity fields. All
 * members use plain DataMember settings, so nulls, zeros and false are written out. Two computed
 * helpers let code walk the modifiers without null checks. They have no DataMember, so they are
 * not serialized. AbstractProductInfoStored copies these values into a compact storage form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary>
    /// Базовая информация о продукте 
    /// </summary>
    [DataContract]
    public abstract class AbstractProductInfo : AbstractProductTreeEntityInfo
    {
        /// <summary>
        /// Held as double, while CustomTerminalPriceInfo keeps per-terminal prices as decimal, so
        /// moving values between them needs a conversion.
        /// </summary>
        [DataMember(Name = "price")]
        public double Price { get; set; }

        /// <summary>
        /// Nullable, so null (not given) stays distinct from a real zero.
        /// </summary>
        [DataMember(Name = "fatAmount")]
        public double? FatAmount { get; set; }

        [DataMember(Name = "fiberAmount")]
        public double? FiberAmount { get; set; }

        [DataMember(Name = "carbohydrateAmount")]
        public double? CarbohydrateAmount { get; set; }

        [DataMember(Name = "energyAmount")]
        public double? EnergyAmount { get; set; }

        [DataMember(Name = "fatFullAmount")]
        public double? FatFullAmount { get; set; }

        [DataMember(Name = "fiberFullAmount")]
        public double? FiberFullAmount { get; set; }

        [DataMember(Name = "carbohydrateFullAmount")]
        public double? CarbohydrateFullAmount { get; set; }

        [DataMember(Name = "energyFullAmount")]
        public double? EnergyFullAmount { get; set; }

        [DataMember(Name = "weight")]
        public double? Weight { get; set; }

        [DataMember(Name = "groupId")]
        public Guid? GroupId { get; set; }

        [DataMember(Name = "productCategoryId")]
        public Guid? ProductCategoryId { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "measureUnit")]
        public string MeasureUnit { get; set; }

        [DataMember(Name = "useBalanceForSell")]
        public bool UseBalanceForSell { get; set; }

        /// <summary>
        /// May be null or empty. The stored form turns both into null.
        /// </summary>
        [DataMember(Name = "prohibitedToSaleOn")]
        public IList<ProhibitedTerminalInfo> ProhibitedToSaleOn { get; set; }

        [DataMember(Name = "differentPricesOn")]
        public IList<CustomTerminalPriceInfo> DifferentPricesOn { get; set; }

        [DataMember(Name = "modifiers")]
        public IList<SimpleModifierInfoDto> Modifiers { get; set; }

        [DataMember(Name = "groupModifiers")]
        public IList<GroupModifierInfoDto> GroupModifiers { get; set; }

        [DataMember(Name = "doNotPrintInCheque")]
        public bool DoNotPrintInCheque { get; set; }
        
        [DataMember(Name = "productScaleId")]
        public Guid? ProductScaleId { get; set; }
        
        // Для внутреннего использования в коде
        public IEnumerable<SimpleModifierInfoDto> ModifiersNotNull => Modifiers ?? Enumerable.Empty<SimpleModifierInfoDto>();
        /// <summary>
        /// Returns the list itself when set, not a copy, or an empty sequence when null, so a
        /// foreach over either helper never throws.
        /// </summary>
        public IEnumerable<GroupModifierInfoDto> GroupModifiersNotNull => GroupModifiers ?? Enumerable.Empty<GroupModifierInfoDto>();
    }
}
