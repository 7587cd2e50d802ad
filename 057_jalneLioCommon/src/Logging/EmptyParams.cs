namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Parameter set of a <see cref="RequestLogger{TParams}"/> that logs no parameters.
    /// </summary>
    public enum EmptyParams
    {
    }
}
