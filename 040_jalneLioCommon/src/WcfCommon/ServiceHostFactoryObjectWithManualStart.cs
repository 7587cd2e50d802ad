/*
 * Builds a Spring service host from validated settings without opening it, and on disposal closes
 * it only if open.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using Spring.ServiceModel;
using Spring.ServiceModel.Activation;

namespace jalneLio.Common.WcfCommon
{
    public class ServiceHostFactoryObjectWithManualStart : ServiceHostFactoryObject
    {
        public override void AfterPropertiesSet()
        {
            ValidateConfiguration();
            springServiceHost = new SpringServiceHost(TargetName, ObjectFactory, UseServiceProxyTypeCache, BaseAddresses);
        }

        /// <summary>
        /// Because this hides rather than overrides, calls through a base-typed reference skip it.
        /// </summary>
        public new void Dispose()
        {
            // A host in any other state is neither closed nor cleared.
            if (springServiceHost != null && springServiceHost.State == CommunicationState.Opened)
            {
                springServiceHost.Close();
                springServiceHost = null;
            }
        }
    }
}
