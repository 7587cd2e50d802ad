/*
 * Extends ReplicationRequest with details about the calling site and machine, plus an optional
 * list of exchange protocol versions.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;

namespace jalneLio.Service.Contracts.Api.Data.CheckExchange
{
	[DataContract]
	public class CheckExchangeRequest : ReplicationRequest
	{
		/// <summary>
		/// These are public fields rather than properties; the serializer handles DataMember on
		/// fields the same way.
		/// </summary>
		[DataMember( Name = "departmentName" )]
		public string DepartmentName;

		[DataMember( Name = "inn" )]
		public string Inn;


		[DataMember( Name = "accountingReasonCode" )]
		public string AccountingReasonCode;

		[DataMember( Name = "computerName" )]
		public string ComputerName;

		[DataMember( Name = "networkName" )]
		public string NetworkName;

		[DataMember( Name = "hwId" )]
		public string HwId;

		/// <summary>
		/// Optional on the wire, so it may be null after deserialization when the payload omits it.
		/// </summary>
		[DataMember( Name = "versions", IsRequired = false )]
		public List<ExchangeProtocolVersionDto> Versions { get; set; }
	}
}
