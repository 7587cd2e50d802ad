using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	/// <summary>
	/// Группы комбо-наборов
	/// </summary>
	[DataContract]
	public class ComboCategory : CompanyExportDataContract
	{
		/// <summary>
		/// Every name here needs a matching key in PropertyTypes and a case in GetPropertyValue, or
		/// lookups by name will fail.
		/// </summary>
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(OrganizationId), nameof(NetworkId), nameof(Name), nameof(IsDeleted), nameof(CompanyId) };
		/// <summary>
		/// Keys are plain strings, not nameof, so renaming a property does not update them; they
		/// must be edited by hand.
		/// </summary>
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "OrganizationId", typeof(System.Guid?) }, { "NetworkId", typeof(System.Guid?) }, { "Name", typeof(String) }, { "IsDeleted", typeof(Boolean) }, { "CompanyId", typeof(Int16) } };

		/// <summary>
		/// Ссылка на организацию
		/// </summary>
		[DataMember]
		public System.Guid? OrganizationId { get; set; }

		/// <summary>
		/// Ссылка на сеть
		/// </summary>
		[DataMember]
		public System.Guid? NetworkId { get; set; }

		/// <summary>
		/// Название группы
		/// </summary>
		[DataMember]
		public System.String Name { get; set; }

		/// <summary>
		/// Удален
		/// </summary>
		[DataMember]
		public System.Boolean IsDeleted { get; set; }

		/// <summary>
		/// Этот тайтл, дабы заранее было понятно кому этот тайтл принадлежит, т.е. к какой компании. Вычисляется по OrganizationId или NetworkId
		/// </summary>
		[DataMember]
		public System.Int16 CompanyId { get; set; }

		/// <summary>
		/// Name is a string and may come back null; OrganizationId and NetworkId are nullable and
		/// box to null when unset.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(OrganizationId):
					return OrganizationId;
				case nameof(NetworkId):
					return NetworkId;
				case nameof(Name):
					return Name;
				case nameof(IsDeleted):
					return IsDeleted;
				case nameof(CompanyId):
					return CompanyId;
				default:
					// Names are matched exactly and case-sensitively by the switch; a null
					// propName also lands here.
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
