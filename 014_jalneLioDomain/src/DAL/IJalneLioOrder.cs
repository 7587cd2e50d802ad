/*
 * Read-only order view: id, close time, company id and an optional specific login id.
 */
using System;

namespace jalneLio.Domain.DAL
{
    public interface IJalneLioOrder
    {
        Guid Id { get; }

        DateTimeOffset CloseTime { get; }

        short CompanyId { get; }

        Guid? SpecificLoginInfoId { get; }
    }
}
