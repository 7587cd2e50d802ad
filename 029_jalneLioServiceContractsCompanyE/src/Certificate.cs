/*
 * Carries one certificate's state as an export contract: its type and status, nominal and
 * remaining balance, lifetime and dates, blocking details, issuer and counterparty links. Besides
 * serialization, callers read it generically. GetPropertyNames gives 23 names, GetPropertyTypes
 * gives each declared type, and GetPropertyValue returns the value for a name. The three lists are
 * kept by hand. A new property has to appear in the switch, the array and the dictionary, with the
 * dictionary type matching the property's own type. No column renames are supplied.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class Certificate : CompanyExportDataContract
	{
		#region Properties

		[DataMember]
		public jalneLio.Common.Enums.CertificateType CertificateType { get; set; }
		[DataMember]
		public jalneLio.Common.Enums.CertificateStatus Status { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> SeriesId { get; set; }
		[DataMember]
		public string Number { get; set; }
		[DataMember]
		public decimal Nominal { get; set; }
		[DataMember]
		public decimal Balance { get; set; }
		[DataMember]
		public int LifeTimeDays { get; set; }
		[DataMember]
		public System.DateTimeOffset IssueDate { get; set; }
		/// <summary>
		/// ActivationDate, ValidToDate and BlockDate are nullable, so each may be unset, while
		/// IssueDate always holds a value.
		/// </summary>
		[DataMember]
		public System.Nullable<System.DateTimeOffset> ActivationDate { get; set; }
		[DataMember]
		public System.Nullable<System.DateTimeOffset> ValidToDate { get; set; }
		[DataMember]
		public System.Nullable<System.DateTimeOffset> BlockDate { get; set; }
		[DataMember]
		public jalneLio.Common.Enums.CertificateBlockType BlockType { get; set; }
		[DataMember]
		public string BlockReason { get; set; }
		[DataMember]
		public System.Guid EmitentId { get; set; }
		[DataMember]
		public jalneLio.Common.Enums.CertificateCounteragentType CounteragentType { get; set; }
		/// <summary>
		/// The three counterparty ids are all nullable. Nothing in this class ties which of them is
		/// set to the value of CounteragentType.
		/// </summary>
		[DataMember]
		public System.Nullable<System.Guid> SpecificLoginInfoId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> CounteragentOrganizationId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> CounteragentLegalEntityId { get; set; }
		/// <summary>
		/// CompanyId is a short, and PropertyTypes records it as short, so a reader converting by
		/// the map gets Int16, not int.
		/// </summary>
		[DataMember]
		public short CompanyId { get; set; }
		[DataMember]
		public bool NeedStatusUpdate { get; set; }
		[DataMember]
		public bool IsDeleted { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// Enums come back boxed as their enum types and decimals as decimal, consistent with
		/// PropertyTypes. A nullable date with no value returns null. Names are matched exactly,
		/// and anything else throws ArgumentOutOfRangeException.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "CertificateType":return CertificateType;
			case "Status":return Status;
			case "SeriesId":return SeriesId;
			case "Number":return Number;
			case "Nominal":return Nominal;
			case "Balance":return Balance;
			case "LifeTimeDays":return LifeTimeDays;
			case "IssueDate":return IssueDate;
			case "ActivationDate":return ActivationDate;
			case "ValidToDate":return ValidToDate;
			case "BlockDate":return BlockDate;
			case "BlockType":return BlockType;
			case "BlockReason":return BlockReason;
			case "EmitentId":return EmitentId;
			case "CounteragentType":return CounteragentType;
			case "SpecificLoginInfoId":return SpecificLoginInfoId;
			case "CounteragentOrganizationId":return CounteragentOrganizationId;
			case "CounteragentLegalEntityId":return CounteragentLegalEntityId;
			case "CompanyId":return CompanyId;
			case "NeedStatusUpdate":return NeedStatusUpdate;
			case "IsDeleted":return IsDeleted;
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
		/// This order is the order callers see. It matches the switch and the dictionary, but
		/// nothing checks that.
		/// </summary>
		private static readonly string[] propertyNames = new[]
		{
			"Id", 
			"Revision", 
			"CertificateType", 
			"Status", 
			"SeriesId", 
			"Number", 
			"Nominal", 
			"Balance", 
			"LifeTimeDays", 
			"IssueDate", 
			"ActivationDate", 
			"ValidToDate", 
			"BlockDate", 
			"BlockType", 
			"BlockReason", 
			"EmitentId", 
			"CounteragentType", 
			"SpecificLoginInfoId", 
			"CounteragentOrganizationId", 
			"CounteragentLegalEntityId", 
			"CompanyId", 
			"NeedStatusUpdate", 
			"IsDeleted", 
		};

		/// <summary>
		/// The collection initializer adds each key once. A duplicate key would throw
		/// ArgumentException while the static fields initialize, surfacing as a
		/// TypeInitializationException on first use of the class.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "CertificateType", typeof(jalneLio.Common.Enums.CertificateType) },
			{ "Status", typeof(jalneLio.Common.Enums.CertificateStatus) },
			{ "SeriesId", typeof(System.Nullable<System.Guid>) },
			{ "Number", typeof(string) },
			{ "Nominal", typeof(decimal) },
			{ "Balance", typeof(decimal) },
			{ "LifeTimeDays", typeof(int) },
			{ "IssueDate", typeof(System.DateTimeOffset) },
			{ "ActivationDate", typeof(System.Nullable<System.DateTimeOffset>) },
			{ "ValidToDate", typeof(System.Nullable<System.DateTimeOffset>) },
			{ "BlockDate", typeof(System.Nullable<System.DateTimeOffset>) },
			{ "BlockType", typeof(jalneLio.Common.Enums.CertificateBlockType) },
			{ "BlockReason", typeof(string) },
			{ "EmitentId", typeof(System.Guid) },
			{ "CounteragentType", typeof(jalneLio.Common.Enums.CertificateCounteragentType) },
			{ "SpecificLoginInfoId", typeof(System.Nullable<System.Guid>) },
			{ "CounteragentOrganizationId", typeof(System.Nullable<System.Guid>) },
			{ "CounteragentLegalEntityId", typeof(System.Nullable<System.Guid>) },
			{ "CompanyId", typeof(short) },
			{ "NeedStatusUpdate", typeof(bool) },
			{ "IsDeleted", typeof(bool) },
		};

		#endregion
	}
}
