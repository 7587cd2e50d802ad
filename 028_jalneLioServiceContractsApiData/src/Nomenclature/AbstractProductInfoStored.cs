/*
 * Builds a compact storage form of a product from an AbstractProductInfo, through the tree-entity
 * base constructor and then this one. Serialized names are often shortened, and every member has
 * EmitDefaultValue = false, so nulls, zero numbers and false flags are left out of the output.
 * Empty lists become null, which is also omitted. A reader must treat a missing field as its
 * type's default and a null list as "none".
 */
using System;
using System.Runtime.Serialization;
using System.Linq;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    [DataContract]
    public class AbstractProductInfoStored : AbstractProductTreeEntityInfoStored
    {
        /// <summary>
        /// Source must not be null: the base constructor reads source.Id with no check, so a null
        /// source throws a NullReferenceException. Scalars are copied by value. Lists are copied by
        /// reference, so later changes to the source lists show up here.
        /// </summary>
        public AbstractProductInfoStored(AbstractProductInfo source) : base(source)
        {
            Price = source.Price;
            FatAmount = source.FatAmount;
            FiberAmount = source.FiberAmount;
            CarbohydrateAmount = source.CarbohydrateAmount;
            EnergyAmount = source.EnergyAmount;
            FatFullAmount = source.FatFullAmount;
            FiberFullAmount = source.FiberFullAmount;
            CarbohydrateFullAmount = source.CarbohydrateFullAmount;
            EnergyFullAmount = source.EnergyFullAmount;
            Weight = source.Weight;
            GroupId = source.GroupId;
            ProductCategoryId = source.ProductCategoryId;
            Type = source.Type;
            MeasureUnit = source.MeasureUnit;
            UseBalanceForSell = source.UseBalanceForSell;
            DoNotPrintInCheque = source.DoNotPrintInCheque;
            ProductScaleId = source.ProductScaleId;
            // The ?? binds tighter than ?:, so this reads (list?.Any() ?? false) ? list : null.
            // Traced: null gives null?.Any() = null, then false, then null. An empty list gives
            // false, then null. A one-element list gives true and keeps that same list. The same
            // rule applies on the next three lines.
            ProhibitedToSaleOn = source.ProhibitedToSaleOn?.Any() ?? false ? source.ProhibitedToSaleOn : null;
            DifferentPricesOn = source.DifferentPricesOn?.Any() ?? false ? source.DifferentPricesOn : null;
            Modifiers = source.Modifiers?.Any() ?? false ? source.Modifiers : null;
            GroupModifiers = source.GroupModifiers?.Any() ?? false ? source.GroupModifiers : null;
        }
        
        /// <summary>
        /// With EmitDefaultValue = false, a price of 0 is not written and reads back as 0.
        /// </summary>
        [DataMember(Name = "price", EmitDefaultValue = false)]
        public double Price { get; set; }

        /// <summary>
        /// Short names such as faA and fiFA differ from the API names, so stored output cannot be
        /// read as AbstractProductInfo without mapping.
        /// </summary>
        [DataMember(Name = "faA", EmitDefaultValue = false)]
        public double? FatAmount { get; set; }

        [DataMember(Name = "fiA", EmitDefaultValue = false)]
        public double? FiberAmount { get; set; }

        [DataMember(Name = "cA", EmitDefaultValue = false)]
        public double? CarbohydrateAmount { get; set; }

        [DataMember(Name = "eA", EmitDefaultValue = false)]
        public double? EnergyAmount { get; set; }

        [DataMember(Name = "faFA", EmitDefaultValue = false)]
        public double? FatFullAmount { get; set; }

        [DataMember(Name = "fiFA", EmitDefaultValue = false)]
        public double? FiberFullAmount { get; set; }

        [DataMember(Name = "cFA", EmitDefaultValue = false)]
        public double? CarbohydrateFullAmount { get; set; }

        [DataMember(Name = "eFA", EmitDefaultValue = false)]
        public double? EnergyFullAmount { get; set; }

        [DataMember(Name = "w", EmitDefaultValue = false)]
        public double? Weight { get; set; }

        [DataMember(Name = "groupId", EmitDefaultValue = false)]
        public Guid? GroupId { get; set; }

        [DataMember(Name = "productCategoryId", EmitDefaultValue = false)]
        public Guid? ProductCategoryId { get; set; }

        [DataMember(Name = "type", EmitDefaultValue = false)]
        public string Type { get; set; }

        [DataMember(Name = "mu", EmitDefaultValue = false)]
        public string MeasureUnit { get; set; }

        /// <summary>
        /// Like DoNotPrintInCheque below, false is dropped from the output and comes back as false
        /// when the field is missing.
        /// </summary>
        [DataMember(Name = "useBalanceForSell", EmitDefaultValue = false)]
        public bool UseBalanceForSell { get; set; }

        [DataMember(Name = "prohibitedToSaleOn", EmitDefaultValue = false)]
        public System.Collections.Generic.IList<ProhibitedTerminalInfo> ProhibitedToSaleOn { get; set; }

        [DataMember(Name = "differentPricesOn", EmitDefaultValue = false)]
        public System.Collections.Generic.IList<CustomTerminalPriceInfo> DifferentPricesOn { get; set; }

        [DataMember(Name = "modifiers", EmitDefaultValue = false)]
        public System.Collections.Generic.IList<SimpleModifierInfoDto> Modifiers { get; set; }

        [DataMember(Name = "groupModifiers", EmitDefaultValue = false)]
        public System.Collections.Generic.IList<GroupModifierInfoDto> GroupModifiers { get; set; }

        [DataMember(Name = "doNotPrintInCheque", EmitDefaultValue = false)]
        public bool DoNotPrintInCheque { get; set; }
        
        [DataMember(Name = "productScaleId", EmitDefaultValue = false)]
        public System.Guid? ProductScaleId { get; set; }
    }
}
