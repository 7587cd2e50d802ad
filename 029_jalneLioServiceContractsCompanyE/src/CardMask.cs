/*
 * Describes a card mask pattern with its sort order, deletion flag and optional organization and
 * network links, as an export contract whose values can be fetched by name. GetPropertyValue,
 * propertyNames and PropertyTypes describe the same seven properties, with Id and Revision first.
 * The three must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CardMask : CompanyExportDataContract
	{
		#region Properties

		[DataMember]
		public string Mask { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> OrganizationId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> NetworkId { get; set; }
		[DataMember]
		public bool IsDeleted { get; set; }
		[DataMember]
		public int SortOrder { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// OrganizationId and NetworkId are nullable, so when unset they come back as null rather
		/// than a boxed Guid. A caller cannot tell from such a value that the declared type is
		/// Guid?; PropertyTypes supplies that. Any other name throws ArgumentOutOfRangeException.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "Mask":return Mask;
			case "OrganizationId":return OrganizationId;
			case "NetworkId":return NetworkId;
			case "IsDeleted":return IsDeleted;
			case "SortOrder":return SortOrder;
			default:throw  new ArgumentOutOfRangeException("propName", propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}

		public override string[] GetPropertyNames()
		{
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}

		#endregion

		#region Static fields

		private static readonly string[] propertyNames = new[]
		{
			"Id", 
			"Revision", 
			"Mask", 
			"OrganizationId", 
			"NetworkId", 
			"IsDeleted", 
			"SortOrder", 
		};

		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "Mask", typeof(string) },
			{ "OrganizationId", typeof(System.Nullable<System.Guid>) },
			{ "NetworkId", typeof(System.Nullable<System.Guid>) },
			{ "IsDeleted", typeof(bool) },
			{ "SortOrder", typeof(int) },
		};

		#endregion
	}
}
