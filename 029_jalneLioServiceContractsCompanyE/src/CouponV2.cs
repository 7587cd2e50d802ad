/*
 * Export contract for a single coupon: its number string, a SeriesId Guid, reuse and deletion
 * flags, an optional activation moment and the company id. SeriesId refers to a series by id only;
 * nothing here loads or checks the CouponSeries record.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CouponV2 : CompanyExportDataContract
	{
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(Number), nameof(SeriesId), nameof(Reusable), nameof(IsDeleted), nameof(WhenActivated), nameof(CompanyId) };
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "Number", typeof(String) }, { "SeriesId", typeof(Guid) }, { "Reusable", typeof(Boolean) }, { "IsDeleted", typeof(Boolean) }, { "WhenActivated", typeof(DateTimeOffset?) }, { "CompanyId", typeof(Int16) } };

		[DataMember]
		public System.String Number { get; set; }

		[DataMember]
		public System.Guid SeriesId { get; set; }

		[DataMember]
		public System.Boolean Reusable { get; set; }

		[DataMember]
		public System.Boolean IsDeleted { get; set; }

		/// <summary>
		/// DateTimeOffset keeps the offset the value was recorded with, unlike the plain DateTime
		/// fields in the other contracts. Null means no activation time is stored.
		/// </summary>
		[DataMember]
		public DateTimeOffset? WhenActivated { get; set; }

		[DataMember]
		public System.Int16 CompanyId { get; set; }
		/// <summary>
		/// For example, for a coupon with no activation time, GetPropertyValue("WhenActivated")
		/// returns null, while "Reusable" and "IsDeleted" return a boxed bool.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(Number):
					return Number;
				case nameof(SeriesId):
					return SeriesId;
				case nameof(Reusable):
					return Reusable;
				case nameof(IsDeleted):
					return IsDeleted;
				case nameof(WhenActivated):
					return WhenActivated;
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
