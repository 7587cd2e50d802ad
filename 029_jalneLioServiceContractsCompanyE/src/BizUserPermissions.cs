/*
 * Records which permission value one login entry holds in one organization, as an export contract
 * readable by property name. The switch in GetPropertyValue, the propertyNames array and the
 * PropertyTypes map must list the same five names, with Id and Revision first. Callers pair names
 * from one with values and types from the others. No column renames are supplied.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class BizUserPermissions : CompanyExportDataContract
	{
		#region Properties

		[DataMember]
		public System.Guid LoginEntryId { get; set; }
		[DataMember]
		public System.Guid OrganizationId { get; set; }
		[DataMember]
		public jalneLio.Common.Enums.DaldeZaPermissions Permissions { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// An unrecognised or null name throws ArgumentOutOfRangeException rather than returning
		/// null.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "LoginEntryId":return LoginEntryId;
			case "OrganizationId":return OrganizationId;
			// Returns the enum boxed as DaldeZaPermissions, not as its underlying integer,
			// matching the type recorded in PropertyTypes.
			case "Permissions":return Permissions;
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

		/// <summary>
		/// GetPropertyNames returns this same array instance on every call, not a copy.
		/// </summary>
		private static readonly string[] propertyNames = new[]
		{
			"Id", 
			"Revision", 
			"LoginEntryId", 
			"OrganizationId", 
			"Permissions", 
		};

		/// <summary>
		/// Each entry gives the declared type of the matching property.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "LoginEntryId", typeof(System.Guid) },
			{ "OrganizationId", typeof(System.Guid) },
			{ "Permissions", typeof(jalneLio.Common.Enums.DaldeZaPermissions) },
		};

		#endregion
	}
}
