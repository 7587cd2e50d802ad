namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// How the guest of the order was identified, as templates see it.
    /// </summary>
    public enum AuthType
    {
        None,
        CardTrack,
        CardNumber,
        Phone
    }
}
