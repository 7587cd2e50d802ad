namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    /// <summary>
    /// Not a data contract. Unknown 0 is what an unset field holds. The numbers do not follow any
    /// order of states, so compare by member.
    /// </summary>
    public enum ServiceContractStatus
    {
        /// <summary>
        /// Unknown enum status.
        /// Not impossible case.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Service contract is in progress.
        /// </summary>
        InProgress = 1,

        /// <summary>
        /// Contract shouldn't be active.
        /// License key should be disabled.   
        /// </summary>
        ShallStop = 2,

        /// <summary>
        /// Contract waits for activation event.
        /// </summary>
        Pending = 3,

        /// <summary>
        /// Contract will be available since specified date.
        /// </summary>
        ShallStart = 4
    }
}
