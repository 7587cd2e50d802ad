/*
 * Records a change of a guest's category: company, time, a transaction type enum, the category and
 * login info. It also holds optional links to the login entry or API client behind it, an order, a
 * marketing campaign, an action and a terminal group. As in the other export contracts,
 * GetPropertyValue, propertyNames and PropertyTypes must list the same thirteen properties, with
 * Id and Revision first. One property is stored under a different column name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class ChangeGuestCategoryTransaction : CompanyExportDataContract
	{
		#region Properties

		[DataMember]
		public short CompanyId { get; set; }
		[DataMember]
		public System.DateTimeOffset CreatedOn { get; set; }
		/// <summary>
		/// TransactionType is an enum here, so GetPropertyValue returns a boxed enum, not a string.
		/// </summary>
		[DataMember]
		public jalneLio.Common.Enums.TransactionType TransactionType { get; set; }
		/// <summary>
		/// GuestCategoryId and SpecificLoginInfoId are required Guids and read as Guid.Empty when
		/// unset.
		/// </summary>
		[DataMember]
		public System.Guid GuestCategoryId { get; set; }
		[DataMember]
		public System.Guid SpecificLoginInfoId { get; set; }
		/// <summary>
		/// DaldeZaLoginEntryId and ApiClientId are both nullable, so a change does not have to
		/// come from either of them.
		/// </summary>
		[DataMember]
		public System.Nullable<System.Guid> DaldeZaLoginEntryId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> ApiClientId { get; set; }
		/// <summary>
		/// OrderId, MarketingCampaignId, ActionId and TerminalGroupId are all optional and return
		/// null from GetPropertyValue when unset.
		/// </summary>
		[DataMember]
		public System.Nullable<System.Guid> OrderId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> MarketingCampaignId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> ActionId { get; set; }
		[DataMember]
		public System.Nullable<System.Guid> TerminalGroupId { get; set; }

		#endregion

		#region SchematicContractBase implementation

		/// <summary>
		/// Names match case-sensitively: "apiClientId" throws ArgumentOutOfRangeException, and only
		/// "ApiClientId" returns the value. The lookup key is the property name even for
		/// ApiClientId, not its column name.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
			case "Id":return Id;
			case "Revision":return Revision;
			case "CompanyId":return CompanyId;
			case "CreatedOn":return CreatedOn;
			case "TransactionType":return TransactionType;
			case "GuestCategoryId":return GuestCategoryId;
			case "SpecificLoginInfoId":return SpecificLoginInfoId;
			case "DaldeZaLoginEntryId":return DaldeZaLoginEntryId;
			case "ApiClientId":return ApiClientId;
			case "OrderId":return OrderId;
			case "MarketingCampaignId":return MarketingCampaignId;
			case "ActionId":return ActionId;
			case "TerminalGroupId":return TerminalGroupId;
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

		/// <summary>
		/// Supplies one rename, ApiClientId to ApiClientLoginEntryId. DaldeZaLoginEntryId keeps
		/// its own name as its column.
		/// </summary>
		protected override IReadOnlyDictionary<string, string> PropertyDbColumnNames => PropertyDbColumnNamesInner;

		#endregion

		#region Static fields

		/// <summary>
		/// GetPropertyNames returns this array itself, in this order.
		/// </summary>
		private static readonly string[] propertyNames = new[]
		{
			"Id", 
			"Revision", 
			"CompanyId", 
			"CreatedOn", 
			"TransactionType", 
			"GuestCategoryId", 
			"SpecificLoginInfoId", 
			"DaldeZaLoginEntryId", 
			"ApiClientId", 
			"OrderId", 
			"MarketingCampaignId", 
			"ActionId", 
			"TerminalGroupId", 
		};

		/// <summary>
		/// Optional properties are recorded as Nullable&lt;Guid&gt;, so a null value still has a
		/// known type.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string,Type>() 
		{
			{ "Id", typeof(System.Guid) },
			{ "Revision", typeof(long) },
			{ "CompanyId", typeof(short) },
			{ "CreatedOn", typeof(System.DateTimeOffset) },
			{ "TransactionType", typeof(jalneLio.Common.Enums.TransactionType) },
			{ "GuestCategoryId", typeof(System.Guid) },
			{ "SpecificLoginInfoId", typeof(System.Guid) },
			{ "DaldeZaLoginEntryId", typeof(System.Nullable<System.Guid>) },
			{ "ApiClientId", typeof(System.Nullable<System.Guid>) },
			{ "OrderId", typeof(System.Nullable<System.Guid>) },
			{ "MarketingCampaignId", typeof(System.Nullable<System.Guid>) },
			{ "ActionId", typeof(System.Nullable<System.Guid>) },
			{ "TerminalGroupId", typeof(System.Nullable<System.Guid>) },
		};

		/// <summary>
		/// Keyed by property name, with column names as values.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string>()
		{
			{"ApiClientId", "ApiClientLoginEntryId"},
		};

		#endregion
	}
}
