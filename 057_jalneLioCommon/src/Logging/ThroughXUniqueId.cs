using System.Threading;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// XUniqueID header value of the request the current thread works on.
    /// </summary>
    public static class ThroughXUniqueId
    {
        private static readonly ThreadLocal<string> Current = new ThreadLocal<string>();

        public static bool IsValueCreated => Current.IsValueCreated;

        public static string XUniqueId
        {
            get => Current.Value;
            set => Current.Value = value;
        }

        public static void Reset()
        {
            XUniqueId = null;
        }
    }
}
