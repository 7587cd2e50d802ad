/*
 * Binding row that links a guest category to a specific login info record and to a login entry,
 * with a soft-delete flag. Unlike the messages subscription binding, it declares no column-name
 * mapping, so PropertyDbColumnNames stays as the base class provides it.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	/// <summary>
	/// Связывание категории гостей с идентификатором устройства
	/// </summary>
	[DataContract]
	public class GuestCategoryToSpecificLoginInfoBinding : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(GuestCategoryId), nameof(IsDeleted), nameof(SpecificLoginInfoId), nameof(LoginEntryId) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "GuestCategoryId", typeof(Guid) }, { "IsDeleted", typeof(Boolean) }, { "SpecificLoginInfoId", typeof(Guid) }, { "LoginEntryId", typeof(Guid) } };

		/// <summary>
		/// Категория, к которой нужно применить условие.
		/// </summary>
		[DataMember]
		public System.Guid GuestCategoryId { get; set; }

		/// <summary>
		/// Удален
		/// </summary>
		[DataMember]
		public System.Boolean IsDeleted { get; set; }

		/// <summary>
		/// Ссылка на устройство входа
		/// </summary>
		[DataMember]
		public System.Guid SpecificLoginInfoId { get; set; }

		/// <summary>
		/// A Guid, not nullable, so an unset value reads as Guid.Empty. It is exported
		/// independently of SpecificLoginInfoId.
		/// </summary>
		[DataMember]
		public System.Guid LoginEntryId { get; set; }

		/// <summary>
		/// Exact-name lookup over the six listed properties: IsDeleted returns a boxed bool and the
		/// Guid members box to Guid.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(GuestCategoryId):
					return GuestCategoryId;
				case nameof(IsDeleted):
					return IsDeleted;
				case nameof(SpecificLoginInfoId):
					return SpecificLoginInfoId;
				case nameof(LoginEntryId):
					return LoginEntryId;
				default:
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		/// <summary>
		/// Returns the shared static array, the same instance on every call.
		/// </summary>
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
