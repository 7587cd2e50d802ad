namespace jalneLio.Common.Enums.Api
{
    /// <summary>
    /// Kind of an API rate limit section. Disabled sections are skipped; the others limit
    /// concurrent calls or calls per sliding window, overall, per company or per API login.
    /// Smooth and Strict are the modes of the older transport API limits (RateLimitSettings).
    /// </summary>
    public enum RateLimiterMode
    {
        Disabled = 0,
        Smooth = 1,
        Strict = 2,
        Concurrent = 3,
        ConcurrentByCompany = 4,
        SlidingWindow = 5,
        SlidingWindowByCompany = 6,
        ConcurrentByApiLogin = 7,
        SlidingWindowByApiLogin = 8
    }
}
