/*
 * Links one API client to one organization, together with an access right, the source of its last
 * change, a licence count and an optional update time. Serialization uses the [DataMember]
 * properties, while generic export code reads them by name through GetPropertyValue.
 * GetPropertyNames and GetPropertyTypes supply the ordered names and declared types for that
 * lookup. The switch, the eight-name array and the type table have to stay in step.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    [DataContract]
    public class ApiClientToOrganizationLink : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.Guid ApiClientId
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.Guid OrganizationId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// The two enums come from different namespaces and are boxed as those enum types when read
        /// by name.
        /// </summary>
        [DataMember]
        public jalneLio.Service.Contracts.CompanyExport.Data.ApiAccessRight AccessRight
        { 
            get;
            set;
        }
        
        [DataMember]
        public jalneLio.Service.Contracts.Data.ApplicationMarket.AccessRightChangeSource AccessRightChangeSource
        { 
            get;
            set;
        }
        
        /// <summary>
        /// The property is a plain int with no check in the setter, so any int, including zero or a
        /// negative number, is stored and exported as given.
        /// </summary>
        [DataMember]
        public System.Int32 AvailableLicenseCount
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Null means no date was set. A set value is returned by GetPropertyValue as a boxed
        /// DateTime.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> LastUpdateDate
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// A name is matched exactly, including case. ApiClientId and OrganizationId are never
        /// null, since Guid is a value type that defaults to Guid.Empty.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "ApiClientId":
                    return ApiClientId;
                case "OrganizationId":
                    return OrganizationId;
                case "AccessRight":
                    return AccessRight;
                case "AccessRightChangeSource":
                    return AccessRightChangeSource;
                case "AvailableLicenseCount":
                    return AvailableLicenseCount;
                case "LastUpdateDate":
                    return LastUpdateDate;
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
        /// Eight names: the inherited Id and Revision, then the six declared properties in
        /// declaration order.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "ApiClientId",
            "OrganizationId",
            "AccessRight",
            "AccessRightChangeSource",
            "AvailableLicenseCount",
            "LastUpdateDate",
        };
        
        /// <summary>
        /// Both key fields are listed as Guid, and the access-right entries are listed as their
        /// enum types.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "ApiClientId", typeof(System.Guid)},
            { "OrganizationId", typeof(System.Guid)},
            { "AccessRight", typeof(jalneLio.Service.Contracts.CompanyExport.Data.ApiAccessRight)},
            { "AccessRightChangeSource", typeof(jalneLio.Service.Contracts.Data.ApplicationMarket.AccessRightChangeSource)},
            { "AvailableLicenseCount", typeof(System.Int32)},
            { "LastUpdateDate", typeof(Nullable<System.DateTime>)},
        };
        #endregion
    }

}
