/*
 * Carries a login entry's Id, Revision and LastModifiedHash for company export and returns each
 * one by name through GetPropertyValue, with the names and types listed in the two static tables.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class JalneLioLoginEntry : jalneLio.Service.Contracts.Data.CompanyExportDataContract
	{
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "LastModifiedHash" };
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "LastModifiedHash", typeof(int) } };

		/// <summary>
		/// Plain int with no nullable form, so a hash that was never assigned reads as 0.
		/// </summary>
		[DataMember]
		public int LastModifiedHash { get; set; }

		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				case "LastModifiedHash":
					return LastModifiedHash;
			}
			// Names are matched case-sensitively; for example "lastModifiedHash" throws here.
			throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + this.GetType().Name + " contract.");
		}

		public override string[] GetPropertyNames()
		{
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}
	}
}
