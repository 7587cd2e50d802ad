// Stand-in for Spring.NET's Spring.Objects.Factory.IObjectFactory (Spring.NET is not served on NuGet).
using System;

namespace Spring.Objects.Factory
{
    /// <summary>
    /// Looks up the objects defined in a container by name.
    /// </summary>
    public interface IObjectFactory
    {
        bool ContainsObject(string name);

        object GetObject(string name);

        object GetObject(string name, Type requiredType);

        T GetObject<T>(string name);

        /// <summary>
        /// The type of the object the name gives, that of the product for a factory object.
        /// </summary>
        Type GetType(string name);

        bool IsTypeMatch(string name, Type targetType);
    }
}
