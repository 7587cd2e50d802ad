// Stand-in for Spring.NET's Spring.ServiceModel.Activation.ServiceHostFactoryObject (Spring.NET is not served on NuGet).
using System;
using Spring.Objects.Factory;

namespace Spring.ServiceModel.Activation
{
    /// <summary>
    /// Container object that makes and opens a SpringServiceHost for the object named TargetName;
    /// looking up this object's name gives the host.
    /// </summary>
    public class ServiceHostFactoryObject : IFactoryObject, IInitializingObject, IObjectFactoryAware, IDisposable
    {
        protected SpringServiceHost springServiceHost;

        public string TargetName { get; set; }

        public Uri[] BaseAddresses { get; set; } = new Uri[0];

        public bool UseServiceProxyTypeCache { get; set; } = true;

        public IObjectFactory ObjectFactory { protected get; set; }

        public virtual void AfterPropertiesSet()
        {
            ValidateConfiguration();
            springServiceHost = new SpringServiceHost(TargetName, ObjectFactory, UseServiceProxyTypeCache, BaseAddresses);
            springServiceHost.Open();
        }

        protected virtual void ValidateConfiguration()
        {
            if (string.IsNullOrEmpty(TargetName))
            {
                throw new ArgumentException("The TargetName property is required.");
            }
        }

        public object GetObject()
        {
            return springServiceHost;
        }

        public void Dispose()
        {
            springServiceHost?.Close();
        }
    }
}
