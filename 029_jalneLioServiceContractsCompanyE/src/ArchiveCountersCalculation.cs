/*
 * Tracks one company's archive counter calculation job: a status enum, the date to process and the
 * date last processed, start, update and completion times, and the last error with a failure
 * count. DataContractSerializer moves the [DataMember] properties. The three overrides let export
 * code enumerate and read the same thirteen values by name. Adding a property means updating the
 * switch, the name array and the type table together.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class ArchiveCountersCalculation : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.Int16 CompanyId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Status is an enum, boxed as that enum type by GetPropertyValue. This class changes it
        /// only when a caller sets it.
        /// </summary>
        [DataMember]
        public jalneLio.Common.Enums.ArchivingCompanyStatus Status
        { 
            get;
            set;
        }
        
        /// <summary>
        /// WhenCreated and DateToProcess are non-nullable DateTime, so unset values read as
        /// DateTime.MinValue. The run-time stamps are nullable DateTimeOffset and read as null
        /// until set.
        /// </summary>
        [DataMember]
        public System.DateTime WhenCreated
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.DateTimeOffset> WhenUpdated
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.DateTimeOffset> WhenLastStarted
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.DateTimeOffset> WhenCompleted
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.DateTime DateToProcess
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Null means nothing has been processed. When set, it is a DateTime, the same type as
        /// DateToProcess, so the two compare directly.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> ProcessedDate
        { 
            get;
            set;
        }
        
        /// <summary>
        /// LastError and LastErrorDate are set independently, so the class does not guarantee that
        /// a message has a date or that a date has a message.
        /// </summary>
        [DataMember]
        public System.String LastError
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.DateTimeOffset> LastErrorDate
        { 
            get;
            set;
        }
        
        /// <summary>
        /// A plain int with no bound in the setter. Incrementing past int.MaxValue wraps to a
        /// negative number in an unchecked context.
        /// </summary>
        [DataMember]
        public System.Int32 FailsCount
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Thirteen case-sensitive cases. Nullable members return null when empty and a boxed
        /// underlying value when set.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "CompanyId":
                    return CompanyId;
                case "Status":
                    return Status;
                case "WhenCreated":
                    return WhenCreated;
                case "WhenUpdated":
                    return WhenUpdated;
                case "WhenLastStarted":
                    return WhenLastStarted;
                case "WhenCompleted":
                    return WhenCompleted;
                case "DateToProcess":
                    return DateToProcess;
                case "ProcessedDate":
                    return ProcessedDate;
                case "LastError":
                    return LastError;
                case "LastErrorDate":
                    return LastErrorDate;
                case "FailsCount":
                    return FailsCount;
                default:
                    // Raised for any name outside the thirteen, including a null name, which the
                    // string switch sends to the default branch.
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
        /// Thirteen names in declaration order after Id and Revision. Each must have a case above.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "CompanyId",
            "Status",
            "WhenCreated",
            "WhenUpdated",
            "WhenLastStarted",
            "WhenCompleted",
            "DateToProcess",
            "ProcessedDate",
            "LastError",
            "LastErrorDate",
            "FailsCount",
        };
        
        /// <summary>
        /// Keyed by the same thirteen names. Note the mix of DateTime and
        /// Nullable&lt;DateTimeOffset&gt; entries, which follow the property declarations one for
        /// one.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "CompanyId", typeof(System.Int16)},
            { "Status", typeof(jalneLio.Common.Enums.ArchivingCompanyStatus)},
            { "WhenCreated", typeof(System.DateTime)},
            { "WhenUpdated", typeof(Nullable<System.DateTimeOffset>)},
            { "WhenLastStarted", typeof(Nullable<System.DateTimeOffset>)},
            { "WhenCompleted", typeof(Nullable<System.DateTimeOffset>)},
            { "DateToProcess", typeof(System.DateTime)},
            { "ProcessedDate", typeof(Nullable<System.DateTime>)},
            { "LastError", typeof(System.String)},
            { "LastErrorDate", typeof(Nullable<System.DateTimeOffset>)},
            { "FailsCount", typeof(System.Int32)},
        };
        #endregion
    }

}
