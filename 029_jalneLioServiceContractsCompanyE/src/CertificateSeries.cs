/*
 * Describes a certificate series, with its name, product code, company and soft-delete state, as
 * an export contract readable by property name. GetPropertyValue, propertyNames and PropertyTypes
 * list the same seven properties and must stay in step. No column renames are supplied.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CertificateSeries : CompanyExportDataContract
	{
		#region Properties

		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string ProductCode { get; set; }
		[DataMember]
		public short CompanyId { get; set; }
		[DataMember]
		public bool IsDeleted { get; set; }
		/// <summary>
		/// WhenDeleted is nullable and independent of IsDeleted; nothing here keeps the two
		/// consistent.
		/// </summary>
		[DataMember]
		public System.Nullable<System.DateTime> WhenDeleted { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// Name and ProductCode are returned as stored and may be null. An unset WhenDeleted
		/// returns null. Unknown names throw ArgumentOutOfRangeException.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "Name":return Name;
			case "ProductCode":return ProductCode;
			case "CompanyId":return CompanyId;
			case "IsDeleted":return IsDeleted;
			case "WhenDeleted":return WhenDeleted;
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
			"Name", 
			"ProductCode", 
			"CompanyId", 
			"IsDeleted", 
			"WhenDeleted", 
		};

		/// <summary>
		/// WhenDeleted is typed DateTime?, a plain DateTime, unlike the DateTimeOffset dates on
		/// certificates.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "Name", typeof(string) },
			{ "ProductCode", typeof(string) },
			{ "CompanyId", typeof(short) },
			{ "IsDeleted", typeof(bool) },
			{ "WhenDeleted", typeof(System.Nullable<System.DateTime>) },
		};

		#endregion
	}
}
