namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Guest context that can also render notification texts (SMS, web hooks, upselling tips).
    /// </summary>
    public interface IGuestExtendedNotificationsContext : IGuestContext
    {
        string GetSmsText(string template);

        string GetWebHookText(string template);

        string GetUpsellingTipText(string template);
    }
}
