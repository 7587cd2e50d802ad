// Stand-in for Spring.NET's Spring.ServiceModel.SpringServiceHost (Spring.NET is not served on NuGet).
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Spring.Objects.Factory;

namespace Spring.ServiceModel
{
    /// <summary>
    /// WCF host for the service type of a container object; every call is served by the object
    /// the container gives for that name (the same one for a singleton).
    /// </summary>
    public class SpringServiceHost : ServiceHost
    {
        /// <summary>
        /// The useServiceProxyTypeCache argument is ignored in this stub, whereas Spring.NET uses
        /// it to decide whether the generated service proxy type is cached.
        /// </summary>
        public SpringServiceHost(string serviceName, IObjectFactory objectFactory, bool useServiceProxyTypeCache, params Uri[] baseAddresses)
            : base(objectFactory.GetType(serviceName) ?? throw new ArgumentException($"No object named '{serviceName}' is defined.", nameof(serviceName)), baseAddresses)
        {
            Description.Behaviors.Add(new ObjectFactoryInstanceBehavior(objectFactory, serviceName));
        }

        private sealed class ObjectFactoryInstanceBehavior : IServiceBehavior, IInstanceProvider
        {
            private readonly IObjectFactory objectFactory;
            private readonly string serviceName;

            public ObjectFactoryInstanceBehavior(IObjectFactory objectFactory, string serviceName)
            {
                this.objectFactory = objectFactory;
                this.serviceName = serviceName;
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                {
                    foreach (var endpointDispatcher in channelDispatcher.Endpoints)
                    {
                        endpointDispatcher.DispatchRuntime.InstanceProvider = this;
                    }
                }
            }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public object GetInstance(InstanceContext instanceContext)
            {
                return objectFactory.GetObject(serviceName);
            }

            public object GetInstance(InstanceContext instanceContext, Message message)
            {
                return GetInstance(instanceContext);
            }

            public void ReleaseInstance(InstanceContext instanceContext, object instance)
            {
            }
        }
    }
}
