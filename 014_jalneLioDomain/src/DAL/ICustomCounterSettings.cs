/*
 * Declares read-only settings for a custom counter: owning company id, counter type, period,
 * readiness and an integer value.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL
{
    public interface ICustomCounterSettings
    {
        Guid Id { get; }
        short CompanyId { get; }
        CustomCounterType CounterType { get; }
        CounterPeriod Period { get; }
        CounterReadiness Readiness { get; }
        int Value { get; }
    }
}
