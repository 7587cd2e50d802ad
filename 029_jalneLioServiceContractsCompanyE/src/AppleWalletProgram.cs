/*
 * Holds the per-company settings record of a wallet program: an optional corporate program link, a
 * serialized settings string, activity and push flags, an optional push endpoint and the company
 * number. The [DataMember] properties are what gets serialized. GetPropertyNames, GetPropertyTypes
 * and GetPropertyValue give generic export code by-name access to the same eight values. The
 * switch, the array and the dictionary must agree on every name.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class AppleWalletProgram : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public Nullable<System.Guid> CorporateProgramId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// The settings are kept as one opaque string. This class neither parses nor validates it,
        /// so whatever was assigned is exported unchanged.
        /// </summary>
        [DataMember]
        public System.String SerializedSettings
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Boolean IsActive
        { 
            get;
            set;
        }
        
        /// <summary>
        /// A plain bool defaulting to false. The class does not tie it to PushEndpointId, so true
        /// with a null endpoint is representable.
        /// </summary>
        [DataMember]
        public System.Boolean UsePushInsteadSms
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.Guid> PushEndpointId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// A non-nullable short, so an unset company reads as 0. Values range from -32768 to 32767.
        /// </summary>
        [DataMember]
        public System.Int16 CompanyId
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Nullable Guid members return null when unset. CompanyId returns a boxed short, which
        /// must be unboxed as short, not int.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "CorporateProgramId":
                    return CorporateProgramId;
                case "SerializedSettings":
                    return SerializedSettings;
                case "IsActive":
                    return IsActive;
                case "UsePushInsteadSms":
                    return UsePushInsteadSms;
                case "PushEndpointId":
                    return PushEndpointId;
                case "CompanyId":
                    return CompanyId;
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
        /// Eight names, Id and Revision first, then the declared properties in order.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "CorporateProgramId",
            "SerializedSettings",
            "IsActive",
            "UsePushInsteadSms",
            "PushEndpointId",
            "CompanyId",
        };
        
        /// <summary>
        /// Declared types, with CorporateProgramId and PushEndpointId as Nullable&lt;Guid&gt; and
        /// CompanyId as Int16.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "CorporateProgramId", typeof(Nullable<System.Guid>)},
            { "SerializedSettings", typeof(System.String)},
            { "IsActive", typeof(System.Boolean)},
            { "UsePushInsteadSms", typeof(System.Boolean)},
            { "PushEndpointId", typeof(Nullable<System.Guid>)},
            { "CompanyId", typeof(System.Int16)},
        };
        #endregion
    }

}
