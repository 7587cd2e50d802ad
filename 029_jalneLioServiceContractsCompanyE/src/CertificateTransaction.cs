/*
 * Records one certificate transaction: its kind as a string, its time, the certificate and
 * organization, and the counterparty. It also records what it came from (login entry, API client,
 * terminal group, order), amounts, a description and an optional parent transaction.
 * GetPropertyNames, GetPropertyTypes and GetPropertyValue each cover the same 24 properties, with
 * Id and Revision first, and must be edited together. PropertyDbColumnNames adds two storage
 * renames, one of which gives TransactionType its column name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class CertificateTransaction : CompanyExportDataContract
	{
		#region Properties

		/// <summary>
		/// TransactionType is a plain string here, unlike ChangeGuestCategoryTransaction, where it
		/// is an enum. It is stored under the column dtype.
		/// </summary>
		[DataMember]
		public string TransactionType { get; set; }
		[DataMember]
		public System.DateTimeOffset CreatedOn { get; set; }
		[DataMember]
		public System.Guid CertificateId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> OrganizationId { get; set; }
		[DataMember]
		public jalneLio.Common.Enums.CertificateCounteragentType CounteragentType { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> CertificateGuestId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> CounteragentOrganizationId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> CounteragentLegalEntityId { get; set; }
		[DataMember]
		public string BlockReason { get; set; }
		[DataMember]
		public jalneLio.Common.Enums.CertificateStatus Status { get; set; }
		[DataMember]
		public short CompanyId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> TerminalGroupId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> DaldeZaLoginEntryId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> ApiClientId { get; set; }
		[DataMember]
		public jalneLio.Common.Enums.CertificateBlockType BlockType { get; set; }
		/// <summary>
		/// Links to another transaction by id and may be null. It is stored under the column
		/// ParentTransaction.
		/// </summary>
		[DataMember]
		public System.Nullable<System.Guid> ParentTransactionId { get; set; }
		/// <summary>
		/// Sum, BalanceBefore and PosBalanceBefore are nullable decimals. When unset,
		/// GetPropertyValue returns null for them rather than zero.
		/// </summary>
		[DataMember]
		public System.Nullable<decimal> Sum { get; set; }
		[DataMember]
		public System.Nullable<decimal> BalanceBefore { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> SpecificLoginInfoId { get; set; }
		[DataMember]
		public System.Nullable<decimal> PosBalanceBefore { get; set; }
		[DataMember]
		public string Description { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> OrderId { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// Lookup is a case-sensitive exact match over 24 names. For example, "Sum" on a
		/// transaction whose Sum is 15.50 returns a boxed decimal 15.50, while an unset Sum returns
		/// null. A misspelt or null name throws ArgumentOutOfRangeException.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "TransactionType":return TransactionType;
			case "CreatedOn":return CreatedOn;
			case "CertificateId":return CertificateId;
			case "OrganizationId":return OrganizationId;
			case "CounteragentType":return CounteragentType;
			case "CertificateGuestId":return CertificateGuestId;
			case "CounteragentOrganizationId":return CounteragentOrganizationId;
			case "CounteragentLegalEntityId":return CounteragentLegalEntityId;
			case "BlockReason":return BlockReason;
			case "Status":return Status;
			case "CompanyId":return CompanyId;
			case "TerminalGroupId":return TerminalGroupId;
			case "DaldeZaLoginEntryId":return DaldeZaLoginEntryId;
			case "ApiClientId":return ApiClientId;
			case "BlockType":return BlockType;
			case "ParentTransactionId":return ParentTransactionId;
			case "Sum":return Sum;
			case "BalanceBefore":return BalanceBefore;
			case "SpecificLoginInfoId":return SpecificLoginInfoId;
			case "PosBalanceBefore":return PosBalanceBefore;
			case "Description":return Description;
			case "OrderId":return OrderId;
			default:throw  new ArgumentOutOfRangeException("propName", propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}

		/// <summary>
		/// Returns the same static array instance on every call. A caller that changes it changes
		/// it for every instance of this type.
		/// </summary>
		public override string[] GetPropertyNames()
		{
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}

		/// <summary>
		/// Overrides the base mapping with PropertyDbColumnNamesInner, a static map shared by all
		/// instances.
		/// </summary>
		protected override IReadOnlyDictionary<string, string> PropertyDbColumnNames => PropertyDbColumnNamesInner;

		#endregion

		#region Static fields

		private static readonly string[] propertyNames = new[]
		{
			"Id", 
			"Revision", 
			"TransactionType", 
			"CreatedOn", 
			"CertificateId", 
			"OrganizationId", 
			"CounteragentType", 
			"CertificateGuestId", 
			"CounteragentOrganizationId", 
			"CounteragentLegalEntityId", 
			"BlockReason", 
			"Status", 
			"CompanyId", 
			"TerminalGroupId", 
			"DaldeZaLoginEntryId", 
			"ApiClientId", 
			"BlockType", 
			"ParentTransactionId", 
			"Sum", 
			"BalanceBefore", 
			"SpecificLoginInfoId", 
			"PosBalanceBefore", 
			"Description", 
			"OrderId", 
		};

		/// <summary>
		/// This dictionary holds exactly the names in propertyNames. The two are separate literals,
		/// so a name added to only one will not appear in the other.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "TransactionType", typeof(string) },
			{ "CreatedOn", typeof(System.DateTimeOffset) },
			{ "CertificateId", typeof(System.Guid) },
			{ "OrganizationId", typeof(System.Nullable<System.Guid>) },
			{ "CounteragentType", typeof(jalneLio.Common.Enums.CertificateCounteragentType) },
			{ "CertificateGuestId", typeof(System.Nullable<System.Guid>) },
			{ "CounteragentOrganizationId", typeof(System.Nullable<System.Guid>) },
			{ "CounteragentLegalEntityId", typeof(System.Nullable<System.Guid>) },
			{ "BlockReason", typeof(string) },
			{ "Status", typeof(jalneLio.Common.Enums.CertificateStatus) },
			{ "CompanyId", typeof(short) },
			{ "TerminalGroupId", typeof(System.Nullable<System.Guid>) },
			{ "DaldeZaLoginEntryId", typeof(System.Nullable<System.Guid>) },
			{ "ApiClientId", typeof(System.Nullable<System.Guid>) },
			{ "BlockType", typeof(jalneLio.Common.Enums.CertificateBlockType) },
			{ "ParentTransactionId", typeof(System.Nullable<System.Guid>) },
			{ "Sum", typeof(System.Nullable<decimal>) },
			{ "BalanceBefore", typeof(System.Nullable<decimal>) },
			{ "SpecificLoginInfoId", typeof(System.Nullable<System.Guid>) },
			{ "PosBalanceBefore", typeof(System.Nullable<decimal>) },
			{ "Description", typeof(string) },
			{ "OrderId", typeof(System.Nullable<System.Guid>) },
		};

		/// <summary>
		/// Only two properties get a different column: TransactionType maps to dtype and
		/// ParentTransactionId maps to ParentTransaction. Keys must be property names, not column
		/// names.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string>()
		{
			{"TransactionType", "dtype"},
			{"ParentTransactionId", "ParentTransaction"},
		};

		#endregion
	}
}
