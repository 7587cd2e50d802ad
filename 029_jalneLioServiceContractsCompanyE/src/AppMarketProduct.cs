/*
 * Describes one application-market product in a company export: text fields, two decimal external
 * identifiers and three flags. The [DataMember] properties carry the data through
 * DataContractSerializer. The three overrides give export code a by-name view of the same ten
 * values: an ordered name list, a declared-type table and a boxed-value lookup. Adding or renaming
 * a property means editing the switch, the array and the dictionary together.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class AppMarketProduct : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.String Name
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String Description
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String LogoUrl
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Both identifiers are decimal, so the value from GetPropertyValue must be unboxed as
        /// decimal. Unboxing it as long or int throws InvalidCastException.
        /// </summary>
        [DataMember]
        public System.Decimal CrmProductId
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Decimal CrmPricebookId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// The flags default to false on a new instance and are exported as given. No flag depends
        /// on another in this class.
        /// </summary>
        [DataMember]
        public System.Boolean IsFree
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Boolean HidePrice
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Boolean IsDeleted
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Returns Name, Description and LogoUrl as null when unset. Any name not in the switch,
        /// compared case-sensitively, reaches the default branch.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "Name":
                    return Name;
                case "Description":
                    return Description;
                case "LogoUrl":
                    return LogoUrl;
                case "CrmProductId":
                    return CrmProductId;
                case "CrmPricebookId":
                    return CrmPricebookId;
                case "IsFree":
                    return IsFree;
                case "HidePrice":
                    return HidePrice;
                case "IsDeleted":
                    return IsDeleted;
                default:
                    // The exception carries both the parameter name and the rejected value, so a
                    // caller can log what was asked for.
                    throw new ArgumentOutOfRangeException("propName", propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }
        
        /// <summary>
        /// The returned array is the single static instance and should be treated as read-only by
        /// callers.
        /// </summary>
        public override String[] GetPropertyNames()
        {
            return propertyNames;
        }

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            return PropertyTypes;
        }

        /// <summary>
        /// Ten names, Id and Revision first, matching the cases of GetPropertyValue one for one.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "Name",
            "Description",
            "LogoUrl",
            "CrmProductId",
            "CrmPricebookId",
            "IsFree",
            "HidePrice",
            "IsDeleted",
        };
        
        /// <summary>
        /// Declares the two CRM identifiers as Decimal and the three flags as Boolean, matching the
        /// property types.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "Name", typeof(System.String)},
            { "Description", typeof(System.String)},
            { "LogoUrl", typeof(System.String)},
            { "CrmProductId", typeof(System.Decimal)},
            { "CrmPricebookId", typeof(System.Decimal)},
            { "IsFree", typeof(System.Boolean)},
            { "HidePrice", typeof(System.Boolean)},
            { "IsDeleted", typeof(System.Boolean)},
        };
        #endregion
    }

}
