// Stand-in for Spring.NET's Spring.Objects.Factory.IInitializingObject (Spring.NET is not served on NuGet).
namespace Spring.Objects.Factory
{
    /// <summary>
    /// Called by the container once all properties of the object are set.
    /// </summary>
    public interface IInitializingObject
    {
        void AfterPropertiesSet();
    }
}
