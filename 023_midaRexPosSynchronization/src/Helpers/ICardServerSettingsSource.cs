namespace midaRex.Pos.Synchronization.Helpers
{
    /// <summary>
    /// Settings the POS fetches from the main (card) server.
    /// </summary>
    public interface ICardServerSettingsSource
    {
        /// <summary>
        /// The public key that signs main-to-POS messages, or null when it cannot be had.
        /// </summary>
        string TryGetMainToPosRmqMessagePublicKey();
    }
}
