/*
 * Builds a WCF ServiceHost around one TContractImpl resolved from the Autofac scope and adds
 * Autofac's dependency-injection behavior for contract TContract. The host is returned unopened.
 */
using Autofac;
using Autofac.Integration.Wcf;
using System.ServiceModel;

namespace Quarimex.Pos.Host.ServiceHostInitializer
{
    internal class ServiceHostInitializer<TContractImpl, TContract> : IServiceHostInitializer
    {
        private readonly ILifetimeScope lifetimeScope;

        public ServiceHostInitializer(ILifetimeScope lifetimeScope)
        {
            this.lifetimeScope = lifetimeScope;
        }

        public ServiceHost Initialize()
        {
            var serviceHost = CreateServiceHost();

            serviceHost.AddDependencyInjectionBehavior<TContract>(lifetimeScope);

            return serviceHost;
        }

        private ServiceHost CreateServiceHost()
        {
            // ServiceHost(object) hosts this one instance, which WCF accepts only when the service
            // class uses InstanceContextMode.Single.
            var service = lifetimeScope.Resolve<TContractImpl>();

            return new ServiceHost(service);
        }
    }
}
