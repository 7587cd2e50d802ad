/*
 * Export contract for a coupon series: a name, a creation time and a company id beside the
 * inherited Id and Revision. These are readable by name through the same array, type map and
 * switch pattern as the other export contracts.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CouponSeries : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(Name), nameof(WhenCreated), nameof(CompanyId) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "Name", typeof(String) }, { "WhenCreated", typeof(DateTime) }, { "CompanyId", typeof(Int16) } };

		[DataMember]
		public System.String Name { get; set; }

		/// <summary>
		/// A plain DateTime with no kind enforced; an unset value reads as DateTime.MinValue.
		/// </summary>
		[DataMember]
		public System.DateTime WhenCreated { get; set; }

		[DataMember]
		public System.Int16 CompanyId { get; set; }
		/// <summary>
		/// A name outside the five listed, or null, throws instead of returning null.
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
				case nameof(WhenCreated):
					return WhenCreated;
				case nameof(CompanyId):
					return CompanyId;
				default:
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
	}
}
