/*
 * Generic counter storage keyed by Guid over LoyaltyCounter entities; GenerateNextNumber gets the
 * settings and a counter repository as arguments, and TValue must be a value type.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Counter;
using jalneLio.Common.Domain.DAL;
using System;

namespace Quarimex.Pos.Domain.Dal
{
	public interface ICounterRepository<TValue, TCounterOwner> : IManualIdAssignedRepository<Guid, LoyaltyCounter> where TValue : struct
	{
		TValue GenerateNextNumber(TCounterOwner counterOwner, CounterSettingsBase<TValue> counterSettings, ICounterRepository<TValue, TCounterOwner> sequenceCounterRepository);
	}
}
