/*
 * Caches one process-wide vendor factory, resolved lazily from the service locator on first read
 * unless one was set explicitly; a volatile field plus a lock give double-checked initialization.
 */
namespace jalneLio.Common.Domain.DAL
{
    using System;
    using System.Linq;

    using CommonServiceLocator;

    public static class VendorSpecificFactoryContainer
    {
        private static volatile IVendorSpecificFactory vendorSpecificFactory;
        private static readonly object LockObject = new object();

        public static IVendorSpecificFactory GetVendorSpecificFactory()
        {
            if (vendorSpecificFactory != null)
            {
                return vendorSpecificFactory;
            }

            lock (LockObject)
            {
                // Re-checks inside the lock so only the first racing thread resolves; a single
                // registered resolver instance is preferred, and with none the factory itself is
                // requested. SingleOrDefault throws if several resolvers are registered.
                vendorSpecificFactory = vendorSpecificFactory ?? ServiceLocator.Current.GetAllInstances<IVendorSpecificFactoryResolver>().SingleOrDefault()
                                        ?? ServiceLocator.Current.GetInstance<IVendorSpecificFactory>();
                return vendorSpecificFactory;
            }
        }

        public static void SetVendorSpecificFactory(IVendorSpecificFactory specificFactory)
        {
            if (specificFactory == null)
            {
                throw new ArgumentNullException(nameof(specificFactory));
            }

            lock (LockObject)
            {
                vendorSpecificFactory = specificFactory;
            }
        }
    }
}
