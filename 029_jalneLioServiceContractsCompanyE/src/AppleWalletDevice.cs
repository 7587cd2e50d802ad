/*
 * Holds one device record tied to a wallet pass by AppleWalletPassId. The record carries device
 * and push token strings and a device type enum. The serializer handles the [DataMember]
 * properties. GetPropertyNames, GetPropertyTypes and GetPropertyValue expose the same six values
 * by name and must list the same names.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class AppleWalletDevice : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.String DeviceId
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String PushToken
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Guid is a value type, so an unset pass reference reads as Guid.Empty rather than null.
        /// </summary>
        [DataMember]
        public System.Guid AppleWalletPassId
        { 
            get;
            set;
        }
        
        [DataMember]
        public jalneLio.Service.Contracts.Data.AppleWallet.DeviceType DeviceType
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Matches names exactly. DeviceType is returned boxed as its enum type, and strings come
        /// back as null when unset.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "DeviceId":
                    return DeviceId;
                case "PushToken":
                    return PushToken;
                case "AppleWalletPassId":
                    return AppleWalletPassId;
                case "DeviceType":
                    return DeviceType;
                default:
                    throw new ArgumentOutOfRangeException("propName", propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }
        
        /// <summary>
        /// Returns the shared static array, not a copy.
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
        /// Six names: Id, Revision, then the four declared properties in order.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "DeviceId",
            "PushToken",
            "AppleWalletPassId",
            "DeviceType",
        };
        
        /// <summary>
        /// Keyed by the same exact names, with DeviceType given as its enum type.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "DeviceId", typeof(System.String)},
            { "PushToken", typeof(System.String)},
            { "AppleWalletPassId", typeof(System.Guid)},
            { "DeviceType", typeof(jalneLio.Service.Contracts.Data.AppleWallet.DeviceType)},
        };
        #endregion
    }

}
