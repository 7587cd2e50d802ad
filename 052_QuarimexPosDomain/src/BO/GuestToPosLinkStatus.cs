namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// The integer values are stored, so the order of members must stay fixed.
    /// </summary>
    public enum GuestToPosLinkStatus
    {
        /// <summary>
        /// The link exists but is not yet confirmed.
        /// </summary>
        Unconfirmed = 0,

        /// <summary>
        /// Гость сообщил о том, что он применил бонус по карте но клиент еще не подтвердил об этом
        /// </summary>
        ReportedUnconfirmed = 1,

        /// <summary>
        /// The link is confirmed.
        /// </summary>
        Confirmed = 2,

        /// <summary>
        /// Клиент сообщил о том, что подтвердил применение бонуса по карте (OrderScanned)
        /// </summary>
        ReportedConfirmed = 3
    }
}
