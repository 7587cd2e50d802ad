// Stand-in for Autofac.Extras.CommonServiceLocator, which is not served: a CommonServiceLocator
// IServiceLocator that resolves from an Autofac component context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CommonServiceLocator;

namespace Autofac.Extras.CommonServiceLocator
{
    public class AutofacServiceLocator : ServiceLocatorImplBase
    {
        private readonly IComponentContext container;

        public AutofacServiceLocator(IComponentContext container)
        {
            this.container = container ?? throw new ArgumentNullException(nameof(container));
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return key != null ? container.ResolveNamed(key, serviceType) : container.Resolve(serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            return ((IEnumerable)container.Resolve(enumerableType)).Cast<object>();
        }
    }
}
