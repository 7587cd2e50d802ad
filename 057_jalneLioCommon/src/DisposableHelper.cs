using System;

namespace jalneLio.Common
{
    public static class DisposableHelper
    {
        /// <summary>
        /// Runs the action with the given object, or, when it is null, with one made by the factory
        /// that is disposed afterwards; an object passed in is left for its owner to dispose.
        /// </summary>
        public static void UseLocallyDisposableObject<T>(T existing, Func<T> create, Action<T> action) where T : class, IDisposable
        {
            if (existing != null)
            {
                action(existing);
                return;
            }

            using (var local = create())
            {
                action(local);
            }
        }
    }
}
