/*
 * Carries one API client login record for a company export: credentials text, licence text,
 * ownership links, deletion flags, state enums and an optional company number. The serializer
 * moves the [DataMember] properties. GetPropertyNames, GetPropertyTypes and GetPropertyValue
 * expose the same fifteen values by string name for code that walks any export contract
 * generically. A property added to the class must be added to all three lists, and marked
 * [DataMember], to take part in both paths.
 */
namespace jalneLio.Service.Contracts.CompanyExport
{
   using System;
   using jalneLio.Service.Contracts.Data;
   using System.Runtime.Serialization;
   using System.Collections.Generic;
    
    /// <summary>
    /// Id and Revision are inherited. This class only routes them through GetPropertyValue and
    /// lists them first in its name and type tables.
    /// </summary>
    [DataContract]
    public class ApiClientLoginEntry : CompanyExportDataContract
    {
        
        #region Properties
        
        
        [DataMember]
        public System.String UserName
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String PasswordHash
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String StringKey
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String Comment
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String Licenses
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.Guid> ApplicationId
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.Guid> OwnerId
        { 
            get;
            set;
        }
        
        /// <summary>
        /// IsDeleted and WhenDeleted are independent auto-properties. Setting one does not change
        /// the other, so a record can hold true with a null date, or false with a date.
        /// </summary>
        [DataMember]
        public System.Boolean IsDeleted
        { 
            get;
            set;
        }
        
        [DataMember]
        public Nullable<System.DateTime> WhenDeleted
        { 
            get;
            set;
        }
        
        /// <summary>
        /// GetPropertyValue boxes enum properties as their enum type. A caller comparing the result
        /// with an integer must cast it first, because a boxed enum never equals a boxed int.
        /// </summary>
        [DataMember]
        public jalneLio.Service.Contracts.Data.Settings.ApiClientType ApiClientType
        { 
            get;
            set;
        }
        
        [DataMember]
        public jalneLio.Common.Enums.ApiClientState ApiClientState
        { 
            get;
            set;
        }
        
        [DataMember]
        public System.String BlockReason
        { 
            get;
            set;
        }
        
        /// <summary>
        /// Unlike the non-nullable CompanyId on other export contracts, this one can be null. When
        /// set, it holds values from -32768 to 32767.
        /// </summary>
        [DataMember]
        public Nullable<System.Int16> CompanyId
        { 
            get;
            set;
        }
        
        #endregion
        #region Public Methods
        
        /// <summary>
        /// Returns each property boxed. Reference-type members such as UserName come back as null
        /// when unset, and nullable value types also come back as null when they have no value.
        /// </summary>
        public override Object GetPropertyValue(String propName)
        {
            switch (propName)
            {
                case "Id":
                    return Id;
                case "Revision":
                    return Revision;
                case "UserName":
                    return UserName;
                case "PasswordHash":
                    return PasswordHash;
                case "StringKey":
                    return StringKey;
                case "Comment":
                    return Comment;
                case "Licenses":
                    return Licenses;
                case "ApplicationId":
                    return ApplicationId;
                case "OwnerId":
                    return OwnerId;
                case "IsDeleted":
                    return IsDeleted;
                case "WhenDeleted":
                    return WhenDeleted;
                case "ApiClientType":
                    return ApiClientType;
                case "ApiClientState":
                    return ApiClientState;
                case "BlockReason":
                    return BlockReason;
                case "CompanyId":
                    return CompanyId;
                default:
                    // GetType().Name gives the runtime class name, so an unknown name "Foo"
                    // produces the message "Unknown property Foo for ApiClientLoginEntry
                    // contract."
                    throw new ArgumentOutOfRangeException("propName", propName, "Unknown property " + propName + " for " + GetType().Name + " contract.");
            }
        }
        
        /// <summary>
        /// Every call and every instance receive the same static array. A caller that writes into
        /// it changes the names all later callers see.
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
        /// Holds fifteen names, from Id and Revision through CompanyId, in the order
        /// GetPropertyNames reports them.
        /// </summary>
        private static readonly String[] propertyNames = new []
        {
            "Id",
            "Revision",
            "UserName",
            "PasswordHash",
            "StringKey",
            "Comment",
            "Licenses",
            "ApplicationId",
            "OwnerId",
            "IsDeleted",
            "WhenDeleted",
            "ApiClientType",
            "ApiClientState",
            "BlockReason",
            "CompanyId",
        };
        
        /// <summary>
        /// The dictionary is built once per type. It is exposed through the read-only interface and
        /// keyed by the same case-sensitive names the switch uses.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type>
        {
            { "Id", typeof(System.Guid)},
            { "Revision", typeof(System.Int64)},
            { "UserName", typeof(System.String)},
            { "PasswordHash", typeof(System.String)},
            { "StringKey", typeof(System.String)},
            { "Comment", typeof(System.String)},
            { "Licenses", typeof(System.String)},
            { "ApplicationId", typeof(Nullable<System.Guid>)},
            { "OwnerId", typeof(Nullable<System.Guid>)},
            { "IsDeleted", typeof(System.Boolean)},
            { "WhenDeleted", typeof(Nullable<System.DateTime>)},
            { "ApiClientType", typeof(jalneLio.Service.Contracts.Data.Settings.ApiClientType)},
            { "ApiClientState", typeof(jalneLio.Common.Enums.ApiClientState)},
            { "BlockReason", typeof(System.String)},
            { "CompanyId", typeof(Nullable<System.Int16>)},
        };
        #endregion
    }

}
