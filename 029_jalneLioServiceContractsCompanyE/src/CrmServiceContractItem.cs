using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CompanyExport.Data;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	/// <summary>
	/// Элемент сервисного контракта в системе CRM
	/// </summary>
	[DataContract]
	public class CrmServiceContractItem : CompanyExportDataContract
	{
		/// <summary>
		/// Twelve names; ProductId is exported under this name but stored in a column with a
		/// different name, see PropertyDbColumnNamesInner.
		/// </summary>
		private static readonly string[] propertyNames = { nameof(Id), nameof(Revision), nameof(ServiceContractId), nameof(ServiceContractLineId), nameof(ProductQuantity), nameof(Status), nameof(StartDate), nameof(DueDate), nameof(EndDate), nameof(LastUpdateDate), nameof(OrganizationId), nameof(ProductId) };
		/// <summary>
		/// ServiceContractId, ServiceContractLineId and ProductQuantity are Int64, not Guid, unlike
		/// the other ids here. EndDate and LastUpdateDate are the only nullable fields.
		/// </summary>
		private static readonly System.Collections.Generic.IReadOnlyDictionary<string, Type> PropertyTypes = new System.Collections.Generic.Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(Int64) }, { "ServiceContractId", typeof(Int64) }, { "ServiceContractLineId", typeof(Int64) }, { "ProductQuantity", typeof(Int64) }, { "Status", typeof(CrmServiceContractStatus) }, { "StartDate", typeof(DateTime) }, { "DueDate", typeof(DateTime) }, { "EndDate", typeof(DateTime?) }, { "LastUpdateDate", typeof(DateTime?) }, { "OrganizationId", typeof(Guid) }, { "ProductId", typeof(Guid) } };
		/// <summary>
		/// Maps a property name to its database column where the two differ: ProductId reads from
		/// AppMarketProductId. Properties without an entry presumably use their own name.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, string> PropertyDbColumnNamesInner = new Dictionary<string, string> { { "ProductId", "AppMarketProductId" } };

		/// <summary>
		/// Идентификатор сервисного контракта в системе Dynamics CRM
		/// </summary>
		[DataMember]
		public System.Int64 ServiceContractId { get; set; }

		/// <summary>
		/// Идентификатор позиции в сервисном контракте в системе Dynamics CRM
		/// </summary>
		[DataMember]
		public System.Int64 ServiceContractLineId { get; set; }

		/// <summary>
		/// Количество товара в заказе
		/// </summary>
		[DataMember]
		public System.Int64 ProductQuantity { get; set; }

		/// <summary>
		/// Статус заказа.
		/// </summary>
		[DataMember]
		public CrmServiceContractStatus Status { get; set; }

		/// <summary>
		/// Дата начала действия позиции сервисного контракта
		/// </summary>
		[DataMember]
		public System.DateTime StartDate { get; set; }

		/// <summary>
		/// Дата окончания действия позиции сервисного контракта
		/// </summary>
		[DataMember]
		public System.DateTime DueDate { get; set; }

		/// <summary>
		/// Фактическая дата окончания позиции сервисного контракта
		/// </summary>
		[DataMember]
		public System.DateTime? EndDate { get; set; }

		/// <summary>
		/// LastUpdateDate: Дата и время последнего изменения сделки
		/// </summary>
		[DataMember]
		public System.DateTime? LastUpdateDate { get; set; }

		/// <summary>
		/// Организация
		/// </summary>
		[DataMember]
		public System.Guid OrganizationId { get; set; }

		/// <summary>
		/// Продукт
		/// </summary>
		[DataMember]
		public System.Guid ProductId { get; set; }

		/// <summary>
		/// Status returns a boxed CrmServiceContractStatus value; EndDate and LastUpdateDate box to
		/// null when unset.
		/// </summary>
		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case nameof(Id):
					return Id;
				case nameof(Revision):
					return Revision;
				case nameof(ServiceContractId):
					return ServiceContractId;
				case nameof(ServiceContractLineId):
					return ServiceContractLineId;
				case nameof(ProductQuantity):
					return ProductQuantity;
				case nameof(Status):
					return Status;
				case nameof(StartDate):
					return StartDate;
				case nameof(DueDate):
					return DueDate;
				case nameof(EndDate):
					return EndDate;
				case nameof(LastUpdateDate):
					return LastUpdateDate;
				case nameof(OrganizationId):
					return OrganizationId;
				case nameof(ProductId):
					return ProductId;
				default:
					throw new ArgumentOutOfRangeException(nameof(propName), propName, $"Unknown property {propName} for {GetType().Name} contract.");
			}
		}
		public override string[] GetPropertyNames() => propertyNames;
		public override System.Collections.Generic.IReadOnlyDictionary<string, Type> GetPropertyTypes() => PropertyTypes;
		/// <summary>
		/// Overrides the base mapping so the ProductId to AppMarketProductId rename takes effect;
		/// without it the export would look for a ProductId column.
		/// </summary>
		protected override System.Collections.Generic.IReadOnlyDictionary<string, string> PropertyDbColumnNames => PropertyDbColumnNamesInner;
	}
}
