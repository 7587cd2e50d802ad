// Stand-in for Spring.NET's Spring.Objects.Factory.IFactoryObject (Spring.NET is not served on NuGet).
namespace Spring.Objects.Factory
{
    /// <summary>
    /// A defined object that stands for the object it makes: looking up its name gives the product.
    /// </summary>
    public interface IFactoryObject
    {
        object GetObject();
    }
}
