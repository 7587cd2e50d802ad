/*
 * Extends ReplicationResult with whether the exchange is allowed, whether an organization record
 * exists, organization details, and a list of outdated protocols.
 */
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;
using Newtonsoft.Json;
using RmsApi.Contracts.RmsExchangeProtocol;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.CheckExchange
{
	[DataContract]
	public class CheckExchangeResult : ReplicationResult
	{
		/// <summary>
		/// A call with only a serverId binds here rather than to the many-argument constructor
		/// below, because C# prefers the overload that needs no omitted optional arguments; either
		/// way Allowed stays false.
		/// </summary>
		public CheckExchangeResult( Guid serverId )
			: base( serverId )
		{
		}

		/// <summary>
		/// Error path: passes the text and error type to the base class. A call such as (id,
		/// "text") resolves here, since a string cannot convert to the bool allowed parameter
		/// below.
		/// </summary>
		public CheckExchangeResult( Guid serverId, string errorText, bool isOrganizationCreated = false, ReplicationErrorType errorType = ReplicationErrorType.Unknown )
			: base( serverId, errorText, errorType )
		{
			IsOrganizationCreated = isOrganizationCreated;
		}

		/// <summary>
		/// Marks this parameterless constructor as the one Newtonsoft.Json uses when deserializing,
		/// so it does not have to choose among the overloads with optional arguments.
		/// </summary>
		[JsonConstructor]
		public CheckExchangeResult()
		{
		}

		/// <summary>
		/// Success path: allowed defaults to false, so callers must pass true explicitly to permit
		/// the exchange.
		/// </summary>
		public CheckExchangeResult( Guid serverId, bool allowed = false, string organizationName = null, bool isOrganizationCreated = false, string address = null, string currencyIsoName = null, string administratorName = null, string email = null )
			: base( serverId )
		{
			OrganizationName = organizationName;
			Allowed = allowed;
			IsOrganizationCreated = isOrganizationCreated;
			Address = address;
			CurrencyIsoName = currencyIsoName;
			AdministratorName = administratorName;
			Email = email;
		}

		[DataMember( Name = "allowed" )]
		public bool Allowed { get; set; }


		/// <summary>
		/// True, если создана запись об организации, false, если не создана или удалена
		/// </summary>
		[DataMember( Name = "isOrganizationCreated" )]
		public bool IsOrganizationCreated { get; set; }

		[DataMember( Name = "organizationName" )]
		public string OrganizationName { get; set; }

		[DataMember( Name = "address" )]
		public string Address { get; set; }

		[DataMember( Name = "currencyIsoName" )]
		public string CurrencyIsoName { get; set; }

		[DataMember( Name = "administratorName" )]
		public string AdministratorName { get; set; }

		[DataMember( Name = "email" )]
		public string Email { get; set; }

		/// <summary>
		/// No constructor sets this; it is filled by assignment after construction or by
		/// deserialization.
		/// </summary>
		[DataMember( Name = "outdatedProtocols" )]
		public RmsExchangeType[] OutdatedProtocols { get; set; }
	}
}
