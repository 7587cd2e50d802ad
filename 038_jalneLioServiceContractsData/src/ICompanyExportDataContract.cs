/*
 * An exported company data item, identified by Id and carrying a numeric Revision.
 */
using System;

namespace jalneLio.Service.Contracts.Data
{
	public interface ICompanyExportDataContract
	{
		Guid Id { get; }
		long Revision { get; }
	}
}
