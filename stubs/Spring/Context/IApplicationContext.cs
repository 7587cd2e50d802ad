// Stand-in for Spring.NET's Spring.Context.IApplicationContext (Spring.NET is not served on NuGet).
using System.Collections.Generic;
using Spring.Objects.Factory;

namespace Spring.Context
{
    public interface IApplicationContext : IObjectFactory
    {
        string Name { get; }

        IApplicationContext ParentContext { get; }

        /// <summary>
        /// The one object of this context assignable to T; throws when there is none or more than one.
        /// </summary>
        T GetObject<T>();

        /// <summary>
        /// All objects of this context assignable to T, by name.
        /// </summary>
        IDictionary<string, T> GetObjects<T>();
    }
}
