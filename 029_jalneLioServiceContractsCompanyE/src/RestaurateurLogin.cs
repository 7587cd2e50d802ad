/*
 * Holds one login account record: a user name, a password hash string, an optional last-update
 * time, and a deletion flag with an optional deletion time. It is exported as a company export
 * data contract and is also readable by property name. Values pass through unchanged: the hash is
 * exported as the stored string, and nothing here links IsDeleted to WhenDeleted.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
    [DataContract]
    public class RestaurateurLogin : CompanyExportDataContract
    {
        #region Properties

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string PasswordHash { get; set; }

        [DataMember]
        public DateTime? LastUpdate { get; set; }

        /// <summary>
        /// Deletion is only a flag, so a deleted record is still exported, with IsDeleted true.
        /// WhenDeleted can be null even then, since nothing here sets one from the other.
        /// </summary>
        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public DateTime? WhenDeleted { get; set; }

        #endregion

        /// <summary>
        /// Returns boxed values. LastUpdate and WhenDeleted return null when unset, and any name
        /// outside the switch throws ArgumentOutOfRangeException.
        /// </summary>
        public override object GetPropertyValue(string propName)
        {
            switch (propName)
            {
                case nameof(Id):
                    return Id;
                case nameof(Revision):
                    return Revision;
                case nameof(UserName):
                    return UserName;
                case nameof(PasswordHash):
                    return PasswordHash;
                case nameof(LastUpdate):
                    return LastUpdate;
                case nameof(IsDeleted):
                    return IsDeleted;
                case nameof(WhenDeleted):
                    return WhenDeleted;
                default:
                    throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {this.GetType().Name} contract.");
            }
        }

        private static readonly string[] propertyNames = new string[]
        {
            nameof(Id),
            nameof(Revision),
            nameof(UserName),
            nameof(PasswordHash),
            nameof(LastUpdate),
            nameof(IsDeleted),
            nameof(WhenDeleted),
        };

        /// <summary>
        /// Type entries mirror the declared properties, with DateTime? for the two optional times
        /// so consumers know to expect null.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes =
            new System.Collections.Generic.Dictionary<string, Type>()
            {
                { nameof(Id), typeof(Guid) },
                { nameof(Revision), typeof(long) },
                { nameof(UserName), typeof(string) },
                { nameof(PasswordHash), typeof(string) },
                { nameof(LastUpdate), typeof(DateTime?) },
                { nameof(IsDeleted), typeof(bool) },
                { nameof(WhenDeleted), typeof(DateTime?) },
            };

        public override string[] GetPropertyNames() => propertyNames;
        public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
    }
}
