namespace jalneLio.Common.TimeSyncer
{
    /// <summary>
    /// Часы, с которыми синхронизируется <see cref="BaseTimeSynchronizer"/>.
    /// </summary>
    public interface ITimeSource
    {
        /// <summary>Текущее время UTC в тиках, или null, если источник не ответил.</summary>
        long? TryGetUtcNowTicks();
    }
}
