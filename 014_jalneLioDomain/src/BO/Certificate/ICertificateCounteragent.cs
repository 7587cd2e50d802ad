/*
 * Certificate counterparty identified by a Guid; the organization variant adds a counterparty name
 * on top.
 */
using System;

namespace jalneLio.Domain.BO.Certificate
{
	public interface ICertificateCounteragent
	{
		Guid CertificateCounteragentId { get; }
	}

	public interface ICertificateCounteragentOrganization : ICertificateCounteragent
	{
		string CounteragentName { get; }
	}
}
