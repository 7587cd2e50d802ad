// Stand-in for Spring.NET's Spring.Context.Support.ContextRegistry (Spring.NET is not served on NuGet).
using System;
using System.Collections.Generic;

namespace Spring.Context.Support
{
    /// <summary>
    /// Process-wide registry of contexts by name; GetContext() gives the root context, the one
    /// registered without a name.
    /// </summary>
    public static class ContextRegistry
    {
        private static readonly Dictionary<string, IApplicationContext> Contexts = new Dictionary<string, IApplicationContext>();

        public static void RegisterContext(IApplicationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            lock (Contexts)
            {
                if (Contexts.ContainsKey(context.Name))
                {
                    throw new InvalidOperationException($"Existing context '{context.Name}' already registered.");
                }

                Contexts.Add(context.Name, context);
            }
        }

        public static IApplicationContext GetContext()
        {
            return GetContext(XmlApplicationContext.DefaultRootContextName);
        }

        public static IApplicationContext GetContext(string name)
        {
            lock (Contexts)
            {
                if (!Contexts.TryGetValue(string.IsNullOrEmpty(name) ? XmlApplicationContext.DefaultRootContextName : name, out var context))
                {
                    throw new InvalidOperationException($"No context registered under the name '{name}'.");
                }

                return context;
            }
        }
    }
}
