/*
 * Represents one wallet pass issued under a program, referencing the program and a card by Guid,
 * with a serial number, a pass type string and two timestamps. The [DataMember] properties travel
 * through DataContractSerializer. The name list, the type table and the switch in GetPropertyValue
 * give export code the same eight values by name, so a change to one needs the same change in the
 * others.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class AppleWalletPass : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.Guid AppleWalletProgramId
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String SerialNumber
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String PassTypeId
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Guid MagnetCardId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// WhenCreated is a DateTime, which holds a Kind but no offset, while LastModified is a
        /// nullable DateTimeOffset. Code comparing the two must convert one to the other's form.
        /// </summary>
        [DataMember]
        public System.DateTime WhenCreated
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Null when never modified. When set, GetPropertyValue returns a boxed DateTimeOffset.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTimeOffset> LastModified
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Both Guid references are value types and are returned as Guid.Empty when unset, never
        /// null.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "AppleWalletProgramId":
                    return AppleWalletProgramId;
                case "SerialNumber":
                    return SerialNumber;
                case "PassTypeId":
                    return PassTypeId;
                case "MagnetCardId":
                    return MagnetCardId;
                case "WhenCreated":
                    return WhenCreated;
                case "LastModified":
                    return LastModified;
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
        /// Eight names, matching the eight cases of GetPropertyValue in the same order.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "AppleWalletProgramId",
            "SerialNumber",
            "PassTypeId",
            "MagnetCardId",
            "WhenCreated",
            "LastModified",
        };
        
        /// <summary>
        /// Lists WhenCreated as DateTime and LastModified as Nullable&lt;DateTimeOffset&gt;,
        /// following the property declarations.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "AppleWalletProgramId", typeof(System.Guid)},
            { "SerialNumber", typeof(System.String)},
            { "PassTypeId", typeof(System.String)},
            { "MagnetCardId", typeof(System.Guid)},
            { "WhenCreated", typeof(System.DateTime)},
            { "LastModified", typeof(Nullable<System.DateTimeOffset>)},
        };
        #endregion
    }

}
