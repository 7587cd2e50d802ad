using System;
using System.Threading.Tasks;

namespace jalneLio.Common
{
    /// <summary>
    /// Waits for an asynchronous call from synchronous code. The call runs on the thread pool, so
    /// it never needs the caller's synchronization context, which would deadlock.
    /// </summary>
    public static class AsyncHelper
    {
        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }

        public static void RunSync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
