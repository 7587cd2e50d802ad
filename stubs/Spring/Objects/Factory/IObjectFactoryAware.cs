// Stand-in for Spring.NET's Spring.Objects.Factory.IObjectFactoryAware (Spring.NET is not served on NuGet).
namespace Spring.Objects.Factory
{
    /// <summary>
    /// Given the container that made the object, before AfterPropertiesSet.
    /// </summary>
    public interface IObjectFactoryAware
    {
        IObjectFactory ObjectFactory { set; }
    }
}
