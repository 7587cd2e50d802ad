/*
 * Attaches a notifications string to one wallet pass, identified by AppleWalletPassId, as a
 * company export contract. The two declared properties plus the inherited Id and Revision are
 * serialized by DataContractSerializer. The same four values are reachable by name through the
 * three overrides.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class AppleWalletPassExtra : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.Guid AppleWalletPassId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// The text is held and exported as assigned. Nothing in this class parses or checks its
        /// contents.
        /// </summary>
        [DataMember]
        public System.String Notifications
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Case-sensitive lookup over four names. Notifications returns null when unset.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "AppleWalletPassId":
                    return AppleWalletPassId;
                case "Notifications":
                    return Notifications;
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
        /// Four names: Id, Revision, AppleWalletPassId, Notifications.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "AppleWalletPassId",
            "Notifications",
        };
        
        /// <summary>
        /// Declared types for the same four names, keyed exactly as GetPropertyValue matches them.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "AppleWalletPassId", typeof(System.Guid)},
            { "Notifications", typeof(System.String)},
        };
        #endregion
    }

}
