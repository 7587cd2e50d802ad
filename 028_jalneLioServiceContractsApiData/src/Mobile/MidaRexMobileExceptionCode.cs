namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    /// <summary>
    /// Error code of a MidaRexMobileException, sent as its number. No caller names a member, so
    /// none is declared.
    /// </summary>
    public enum MidaRexMobileExceptionCode
    {
    }
}
