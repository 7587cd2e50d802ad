/*
 * Binding row that links a guest category to a messages subscription, with a soft-delete flag. The
 * LinkId property holds the subscription id. PropertyDbColumnNamesInner maps that property name to
 * the column name MessagesSubscriptionId; no other property has an entry there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	/// <summary>
	/// Связывание категории гостей с типом рассылки
	/// </summary>
	[DataContract]
	public class GuestCategoryToMessagesSubscriptionBinding : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(GuestCategoryId), nameof(IsDeleted), nameof(LinkId) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "GuestCategoryId", typeof(Guid) }, { "IsDeleted", typeof(Boolean) }, { "LinkId", typeof(Guid) } };
		/// <summary>
		/// Keyed by property name. Because the key is a literal string, renaming LinkId without
		/// updating this key drops the mapping.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string> { { "LinkId", "MessagesSubscriptionId" } };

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
		/// Ссылка на тип рассылки
		/// </summary>
		[DataMember]
		public System.Guid LinkId { get; set; }

		/// <summary>
		/// Values are looked up by property name, so asking for "MessagesSubscriptionId" throws;
		/// only "LinkId" reads that id.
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
				case nameof(LinkId):
					return LinkId;
				default:
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
		/// <summary>
		/// Passes the static mapping to the base class through its protected PropertyDbColumnNames
		/// member.
		/// </summary>
		protected override System.Collections.Generic.IReadOnlyDictionary<string, string> PropertyDbColumnNames => PropertyDbColumnNamesInner;
	}
}
