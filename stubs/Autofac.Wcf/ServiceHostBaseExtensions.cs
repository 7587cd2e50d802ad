// Stand-in for Autofac.Wcf, which is not served: AddDependencyInjectionBehavior adds a service
// behavior whose instance provider resolves the service of the given contract from the lifetime
// scope, one nested scope per instance context.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Autofac.Integration.Wcf
{
    public static class ServiceHostBaseExtensions
    {
        public static void AddDependencyInjectionBehavior<TContract>(this ServiceHostBase serviceHost, ILifetimeScope lifetimeScope)
        {
            if (serviceHost == null) throw new ArgumentNullException(nameof(serviceHost));
            if (lifetimeScope == null) throw new ArgumentNullException(nameof(lifetimeScope));
            if (!lifetimeScope.IsRegistered(typeof(TContract)))
                throw new ArgumentException($"The service contract type '{typeof(TContract).FullName}' has not been registered in the container.", nameof(TContract));

            serviceHost.Description.Behaviors.Add(new DependencyInjectionServiceBehavior(lifetimeScope, typeof(TContract)));
        }

        private sealed class DependencyInjectionServiceBehavior : IServiceBehavior
        {
            private readonly ILifetimeScope scope;
            private readonly Type contractType;

            public DependencyInjectionServiceBehavior(ILifetimeScope scope, Type contractType)
            {
                this.scope = scope;
                this.contractType = contractType;
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                // A host built over a ready instance (InstanceContextMode.Single) keeps that instance;
                // the provider serves hosts that create one per instance context.
                var contractNames = serviceDescription.Endpoints
                    .Where(e => e.Contract.ContractType.IsAssignableFrom(contractType) || contractType.IsAssignableFrom(e.Contract.ContractType))
                    .Select(e => e.Contract.Name).ToList();
                foreach (var dispatcher in serviceHostBase.ChannelDispatchers.OfType<ChannelDispatcher>())
                foreach (var endpoint in dispatcher.Endpoints.Where(e => contractNames.Contains(e.ContractName)))
                    endpoint.DispatchRuntime.InstanceProvider = new LifetimeScopeInstanceProvider(scope, contractType);
            }
        }

        private sealed class LifetimeScopeInstanceProvider : IInstanceProvider
        {
            private readonly ILifetimeScope scope;
            private readonly Type contractType;

            public LifetimeScopeInstanceProvider(ILifetimeScope scope, Type contractType)
            {
                this.scope = scope;
                this.contractType = contractType;
            }

            public object GetInstance(InstanceContext instanceContext) => GetInstance(instanceContext, null);

            public object GetInstance(InstanceContext instanceContext, Message message)
            {
                var instanceScope = scope.BeginLifetimeScope();
                instanceContext.Closed += (s, e) => instanceScope.Dispose();
                return instanceScope.Resolve(contractType);
            }

            /// <summary>
            /// Empty here: the nested scope is disposed when the instance context closes, whereas
            /// Autofac.Wcf disposes it in ReleaseInstance.
            /// </summary>
            public void ReleaseInstance(InstanceContext instanceContext, object instance)
            {
            }
        }
    }
}
