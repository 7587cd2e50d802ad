/*
 * Adapts the Common Service Locator interface to Spring. Each supported request is resolved
 * against whatever context is the default in ContextRegistry at the time of the call.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Spring.Context.Support;

namespace jalneLio.Common.Spring
{
    public class SpringServiceLocator : IServiceLocator
    {
        /// <summary>
        /// The non-generic lookups that take no key, GetService, GetInstance(Type) and
        /// GetAllInstances(Type), throw NotSupportedException; only keyed or generic calls are
        /// served.
        /// </summary>
        public object GetService(Type serviceType)
        {
            throw new NotSupportedException();
        }

        public object GetInstance(Type serviceType)
        {
            throw new NotSupportedException();
        }

        public object GetInstance(Type serviceType, string key)
        {
            return ContextRegistry.GetContext().GetObject(key, serviceType);
        }

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            throw new NotSupportedException();
        }

        public TService GetInstance<TService>()
        {
            return ContextRegistry.GetContext().GetObject<TService>();
        }

        public TService GetInstance<TService>(string key)
        {
            return ContextRegistry.GetContext().GetObject<TService>(key);
        }

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            // Returns the values of the context's dictionary of objects of type TService.
            return ContextRegistry.GetContext().GetObjects<TService>().Values;
        }
    }
}
