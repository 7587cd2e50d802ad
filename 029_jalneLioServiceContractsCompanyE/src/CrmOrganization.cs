/*
 * Export contract that carries a CRM organization's email addresses as one string beside the
 * inherited Id and Revision. The values are readable by name through the shared array, type map
 * and switch.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	/// <summary>
	/// Организация в системе CRM
	/// </summary>
	[DataContract]
	public class CrmOrganization : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(Emails) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "Emails", typeof(String) } };

		/// <summary>
		/// Электронные адреса организации
		/// </summary>
		[DataMember]
		public System.String Emails { get; set; }

		/// <summary>
		/// Emails comes back as the raw single string; splitting it into separate addresses is left
		/// to the caller.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(Emails):
					return Emails;
				default:
					// Any other name, including null, throws.
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
