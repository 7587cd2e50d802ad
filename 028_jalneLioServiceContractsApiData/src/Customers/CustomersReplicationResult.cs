using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Replication;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;

namespace jalneLio.Service.Contracts.Api.Data.Customers
{
	/// <summary>
	/// Result of a guest replication. It carries guests and bindings, plus the phones and birthdays
	/// that could not be read and how many guests were dropped.
	/// </summary>
	[DataContract]
	public class CustomersReplicationResult : IncrementalReplicationResult
	{
		public CustomersReplicationResult()
		{
		}

		/// <summary>
		/// Failure result. Only the server, error text and error kind are set, so Customers and
		/// CustomerBindings stay null and readers must check for null.
		/// </summary>
		public CustomersReplicationResult( Guid serverId, string errorText, ReplicationErrorType errorType = ReplicationErrorType.Unknown )
			: base( serverId, errorText, errorType )
		{
		}

		/// <summary>
		/// Success result. The revision goes to the base and ServerId is set here. InvalidPhones
		/// and InvalidBirthdays stay null, and FilteredOutCustomersQuantity stays 0, until
		/// assigned.
		/// </summary>
		public CustomersReplicationResult( Guid serverId, Customer[] customers, jalneLio.Service.Contracts.Api.Data.Customer.CustomerBinding[] customerBindings, long revision )
			: base( revision )
		{
			ServerId = serverId;
			CustomerBindings = customerBindings;
			Customers = customers;
		}

		[DataMember( Name = "customers" )]
		public Customer[] Customers { get; set; }

		[DataMember( Name = "customerBindings" )]
		public jalneLio.Service.Contracts.Api.Data.Customer.CustomerBinding[] CustomerBindings { get; set; }

		/// <summary>
		/// Телефоны гостей, которые не удалось считать с RMS.
		/// </summary>
		[DataMember( Name = "invalidPhones" )]
		public string[] InvalidPhones { get; set; }

		/// <summary>
		/// Даты рождения гостей, которые не удалось считать с RMS.
		/// </summary>
		/// <remarks>Формат yyyy-mm-dd или dd.mm.yyyy</remarks>
		[DataMember( Name = "invalidBirthdays" )]
		public string[] InvalidBirthdays { get; set; }

		/// <summary>
		/// Количество гостей, отправленных для сохранения в облако, но отфильтрованных из-за некорректного формата данных.
		/// </summary>
		/// <remarks>
		/// Некорректные данные гостей приводили к неинформативным исключениям во время их обработки в облаке и падению выгрузок.
		/// </remarks>
		[DataMember( Name = "filteredOutCustomersQuantity" )]
		public int FilteredOutCustomersQuantity { get; set; }
	}
}
