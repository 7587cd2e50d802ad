/*
 * Stores one archived guest counter value: a login id, a metric enum, an all-time decimal value,
 * an update time, the company number and a processed date. Serialization uses the [DataMember]
 * properties. GetPropertyNames, GetPropertyTypes and GetPropertyValue expose the same eight values
 * by name for generic export code, so all three must list the same names.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class ArchiveGuestCounterNum : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.Guid SpecificLoginInfoId
        { 
            get;
            set;
        }
        
        [DataMember]
        public jalneLio.Common.Enums.CounterMetric Metric
        { 
            get;
            set;
        }
        
        /// <summary>
        /// A decimal value, returned boxed as decimal, so callers must unbox it as decimal.
        /// Unboxing as double throws InvalidCastException.
        /// </summary>
        [DataMember]
        public System.Decimal AllTimeValue
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.DateTime UpdateTime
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
        
        /// <summary>
        /// Unlike the nullable ProcessedDate on ArchiveCountersCalculation, this one is a plain
        /// DateTime and reads as DateTime.MinValue when unset.
        /// </summary>
        [DataMember]
        public System.DateTime ProcessedDate
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Matches names exactly. Metric comes back as its boxed enum and CompanyId as a boxed
        /// short.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "SpecificLoginInfoId":
                    return SpecificLoginInfoId;
                case "Metric":
                    return Metric;
                case "AllTimeValue":
                    return AllTimeValue;
                case "UpdateTime":
                    return UpdateTime;
                case "CompanyId":
                    return CompanyId;
                case "ProcessedDate":
                    return ProcessedDate;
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
        /// Eight names: Id, Revision, then the six declared properties in declaration order.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "SpecificLoginInfoId",
            "Metric",
            "AllTimeValue",
            "UpdateTime",
            "CompanyId",
            "ProcessedDate",
        };
        
        /// <summary>
        /// Declares UpdateTime and ProcessedDate as non-nullable DateTime and AllTimeValue as
        /// Decimal, matching the properties above.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "SpecificLoginInfoId", typeof(System.Guid)},
            { "Metric", typeof(jalneLio.Common.Enums.CounterMetric)},
            { "AllTimeValue", typeof(System.Decimal)},
            { "UpdateTime", typeof(System.DateTime)},
            { "CompanyId", typeof(System.Int16)},
            { "ProcessedDate", typeof(System.DateTime)},
        };
        #endregion
    }

}
