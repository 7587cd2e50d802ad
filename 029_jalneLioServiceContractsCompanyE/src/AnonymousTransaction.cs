/*
 * Holds one anonymous transaction row of a company export as a data contract.
 * DataContractSerializer writes and reads the [DataMember] properties, and the three overrides let
 * export code reach the same values by name without reflection. GetPropertyNames gives the names
 * in order, GetPropertyTypes gives each name's declared type, and GetPropertyValue gives the boxed
 * value. The switch, the name array and the type table therefore have to list the same names.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    /// <summary>
    /// Id and Revision come from the base class rather than this class; the type table below
    /// records them as Guid and Int64.
    /// </summary>
    [DataContract]
    public class AnonymousTransaction : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.DateTimeOffset CreatedOn
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Decimal Sum
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Because the property is nullable, GetPropertyValue returns null when no value is set,
        /// rather than Guid.Empty.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> MarketingCampaignId
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.Guid> ActionId
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Guid OrderId
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Int16 CompanyId
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.Guid> TerminalGroupId
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// The string switch compares ordinally and is case-sensitive. For example, "Sum" returns
        /// the boxed decimal, while "sum" or a null name falls through to the default branch and
        /// throws.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "CreatedOn":
                    return CreatedOn;
                case "Sum":
                    return Sum;
                case "MarketingCampaignId":
                    return MarketingCampaignId;
                case "ActionId":
                    return ActionId;
                case "OrderId":
                    return OrderId;
                case "CompanyId":
                    return CompanyId;
                case "TerminalGroupId":
                    return TerminalGroupId;
                default:
                    throw new ArgumentOutOfRangeException("propName", propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }
        
        public override String[] GetPropertyNames()
        {
            return propertyNames;
        }

        public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
        {
            return PropertyTypes;
        }

        /// <summary>
        /// Lists Id and Revision first, then the declared properties in declaration order, nine
        /// names in all. Any name added here needs a matching case in GetPropertyValue, or reading
        /// that name throws.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "CreatedOn",
            "Sum",
            "MarketingCampaignId",
            "ActionId",
            "OrderId",
            "CompanyId",
            "TerminalGroupId",
        };
        
        /// <summary>
        /// Reports declared types, so MarketingCampaignId shows as Nullable&lt;Guid&gt;. When set,
        /// the object returned by GetPropertyValue has runtime type Guid, because boxing a nullable
        /// boxes its underlying value.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "CreatedOn", typeof(System.DateTimeOffset)},
            { "Sum", typeof(System.Decimal)},
            { "MarketingCampaignId", typeof(Nullable<System.Guid>)},
            { "ActionId", typeof(Nullable<System.Guid>)},
            { "OrderId", typeof(System.Guid)},
            { "CompanyId", typeof(System.Int16)},
            { "TerminalGroupId", typeof(Nullable<System.Guid>)},
        };
        #endregion
    }

}
