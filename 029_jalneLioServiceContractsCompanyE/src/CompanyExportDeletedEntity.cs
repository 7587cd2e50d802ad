/*
 * Describes a deleted entity for the company export: the company id, the entity's Guid, a type
 * name string and the UTC deletion time, alongside the inherited Id and Revision. The static name
 * array, the type map and the switch in GetPropertyValue list the same six properties in the same
 * order. Together they let a caller enumerate the names and read each value by name without
 * reflection.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CompanyExportDeletedEntity : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(CompanyId), nameof(EntityId), nameof(TypeName), nameof(WhenDeletedUtc) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "CompanyId", typeof(Int16) }, { "EntityId", typeof(Guid) }, { "TypeName", typeof(String) }, { "WhenDeletedUtc", typeof(DateTime) } };

		[DataMember]
		public Int16 CompanyId { get; set; }

		[DataMember]
		public Guid EntityId { get; set; }

		[DataMember]
		public string TypeName { get; set; }

		[DataMember]
		public DateTime WhenDeletedUtc { get; set; }
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(CompanyId):
					return CompanyId;
				case nameof(EntityId):
					return EntityId;
				case nameof(TypeName):
					return TypeName;
				case nameof(WhenDeletedUtc):
					return WhenDeletedUtc;
				default:
					// Names are matched exactly and case-sensitively, so null, an empty string or
					// "entityId" all land here and throw.
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
