/*
 * Export contract for a counteragent's legal entity: name, address, email and phone as free
 * strings, plus optional links to an organization and a network. The strings have no format
 * checks. The two ids are independent, so both, either or neither may be set. The names array, the
 * type map and the switch expose the eight values by name in one shared order.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
    /// <summary>
    /// Юр. лицо контрагента
    /// </summary>
    [DataContract]
    public class CounteragentLegalEntity : CompanyExportDataContract
    {
        private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(Name), nameof(Address), nameof(Email), nameof(Phone), nameof(OrganizationId), nameof(NetworkId) };
        /// <summary>
        /// Guid? is written here without the System prefix; it is the same type as the System.Guid?
        /// used in the property declarations.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "Name", typeof(String) }, { "Address", typeof(String) }, { "Email", typeof(String) }, { "Phone", typeof(String) }, { "OrganizationId", typeof(Guid?) }, { "NetworkId", typeof(Guid?) } };

        /// <summary>
        /// Наименование
        /// </summary>
        [DataMember]
        public System.String Name { get; set; }

        /// <summary>
        /// Адрес
        /// </summary>
        [DataMember]
        public System.String Address { get; set; }

        /// <summary>
        /// Электронная почта
        /// </summary>
        [DataMember]
        public System.String Email { get; set; }

        /// <summary>
        /// Телефон
        /// </summary>
        [DataMember]
        public System.String Phone { get; set; }

        /// <summary>
        /// Организация
        /// </summary>
        [DataMember]
        public System.Guid? OrganizationId { get; set; }

        /// <summary>
        /// Сеть
        /// </summary>
        [DataMember]
        public System.Guid? NetworkId { get; set; }

		/// <summary>
		/// String members return null when unset. The nullable ids box to null when empty and to a
		/// plain Guid otherwise. For example, with OrganizationId set and NetworkId unset,
		/// "NetworkId" yields null.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(Name):
					return Name;
				case nameof(Address):
					return Address;
				case nameof(Email):
					return Email;
				case nameof(Phone):
					return Phone;
				case nameof(OrganizationId):
					return OrganizationId;
				case nameof(NetworkId):
					return NetworkId;
				default:
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
