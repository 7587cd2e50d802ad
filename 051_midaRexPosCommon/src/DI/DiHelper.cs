/*
 * Builds the application container. Modules of this assembly are registered first, then the
 * caller's registrations, then a build callback that pushes the resolved
 * IPropertyPlaceholderSource into ConfigHelper's singleton.
 */
using System;
using System.Reflection;
using Autofac;
using jalneLio.Common;

namespace midaRex.Pos.Common.DI
{
    public static class DiHelper
    {
        public static void ConfigureContainer(ContainerBuilder builder, Action<ContainerBuilder> additional)
        {
            var assembly = Assembly.GetExecutingAssembly();
            builder.RegisterAssemblyModules(assembly);

            // Runs after the modules so that caller registrations of the same service become the
            // default, since in Autofac the last registration wins.
            additional?.Invoke(builder);

            builder.RegisterBuildCallback(RegisterBuildCallback);
        }

        public static IContainer BuildContainer(Action<ContainerBuilder> additional = null)
        {
            var builder = new ContainerBuilder();
            ConfigureContainer(builder, additional);
            IContainer container = builder.Build();

            return container;
        }

        #region Private Methods
        private static void RegisterBuildCallback(ILifetimeScope scope)
        {
            SetConfigPlaceholderSource(scope);
        }

        private static void SetConfigPlaceholderSource(IComponentContext context)
        {
            // An IPropertyPlaceholderSource must be registered; otherwise Resolve throws during
            // Build.
            var source = context.Resolve<IPropertyPlaceholderSource>();
            ConfigHelper.Instance.SetPlaceholderSource(source);
        }
        #endregion
    }
}
