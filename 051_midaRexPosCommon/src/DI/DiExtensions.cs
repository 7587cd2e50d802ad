/*
 * Autofac helpers that share registrations per lifetime scope tagged "MainScope" and publish a
 * scope through the CommonServiceLocator. A container is built, BeginMainScope opens the tagged
 * scope, and anything registered with SingleInstanceForMainScope then lives once per such scope.
 * Resolving it outside a matching scope fails in Autofac.
 */
using System;
using Autofac;
using Autofac.Builder;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using jalneLio.Base.Configuration.Quartz;

namespace midaRex.Pos.Common.DI
{
    public static class DiExtensions
    {
        private const string ScopeTag = "MainScope";

        /// <summary>
        /// Job templates are shared per main scope, so each main scope builds them once through d.
        /// </summary>
        public static void RegisterJobTemplate(this ContainerBuilder builder, Func<IComponentContext, JobTemplate> d)
        {
            builder.Register(d)
                .SingleInstanceForMainScope()
                .As<JobTemplate>();
        }

        public static ILifetimeScope BeginMainScope(this IContainer container)
        {
            return container.BeginLifetimeScope(ScopeTag);
        }

        public static IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle>
            SingleInstanceForMainScope<T>(this IRegistrationBuilder<T, ConcreteReflectionActivatorData, SingleRegistrationStyle> builder)
        {
            return builder.InstancePerMatchingLifetimeScope(ScopeTag);
        }

        public static IRegistrationBuilder<T, SimpleActivatorData, SingleRegistrationStyle>
            SingleInstanceForMainScope<T>(this IRegistrationBuilder<T, SimpleActivatorData, SingleRegistrationStyle> builder)
        {
            return builder.InstancePerMatchingLifetimeScope(ScopeTag);
        }

        /// <summary>
        /// Replaces the process-wide locator, so the last scope passed here wins; the scope is
        /// returned for chaining.
        /// </summary>
        public static ILifetimeScope SetScopeLocatorProvider(this ILifetimeScope scope)
        {
            var csl = new AutofacServiceLocator(scope);
            ServiceLocator.SetLocatorProvider(() => csl);

            return scope;
        }
    }
}
