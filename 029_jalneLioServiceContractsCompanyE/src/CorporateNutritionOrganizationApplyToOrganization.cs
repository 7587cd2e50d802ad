/*
 * Link row that ties one corporate nutrition organization to one organization by their two Guid
 * ids, plus the inherited Id and Revision. Neither id is nullable, so an unset link reads as
 * Guid.Empty rather than null.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CorporateNutritionOrganizationApplyToOrganization : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(CorporateNutritionOrganizationId), nameof(OrganizationId) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "CorporateNutritionOrganizationId", typeof(Guid) }, { "OrganizationId", typeof(Guid) } };

		[DataMember]
		public Guid CorporateNutritionOrganizationId { get; set; }

		[DataMember]
		public Guid OrganizationId { get; set; }

		/// <summary>
		/// Reads the four values by exact, case-sensitive name; a null or unknown name, such as
		/// "organizationId", throws ArgumentOutOfRangeException.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(CorporateNutritionOrganizationId):
					return CorporateNutritionOrganizationId;
				case nameof(OrganizationId):
					return OrganizationId;
				default:
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		/// <summary>
		/// Returns the same static array for every instance and every call.
		/// </summary>
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
