/*
 * Read-only contract of an RMS exchange protocol record, implemented by RmsExchangeProtocol:
 * organization, exchange type and version.
 */
using System;
using jalneLio.Common.Converter;
using jalneLio.Domain.BO.RmsExchange;

namespace jalneLio.Domain.DAL
{
	[ContractImplementedBy(typeof(RmsExchangeProtocol))]
	public interface IRmsExchangeProtocol
	{
		Guid Id { get; }
		RmsExchangeType ExchangeType { get; }
		Guid OrganizationId { get; }
		int Version { get; }
	}
}
