// Stand-in for SharpRaven (not served): the severity of a Sentry event.
namespace SharpRaven.Data
{
    public enum ErrorLevel
    {
        Fatal,
        Error,
        Warning,
        Info,
        Debug
    }
}
