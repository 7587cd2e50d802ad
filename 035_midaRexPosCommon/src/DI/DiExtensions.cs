/*
 * Extension methods that tie Autofac registrations to one tagged lifetime scope named by ScopeTag.
 * BeginMainScope opens that scope, and the two SingleInstanceForMainScope overloads make a
 * registration yield one instance per such scope. SetScopeLocatorProvider then exposes a scope
 * through the global CommonServiceLocator, so the usual order is build the container, begin the
 * main scope, then set the locator.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Extras.CommonServiceLocator;
using CommonServiceLocator;
using jalneLio.Base.Configuration.Quartz;

namespace midaRex.Pos.Common.DI
{
	public static class DiExtensions
	{
		/// <summary>
		/// Shared tag that links BeginMainScope to InstancePerMatchingLifetimeScope, so both must
		/// use this same value.
		/// </summary>
		private const string ScopeTag = "MainScope";
		
		public static void RegisterJobTemplate(this ContainerBuilder builder, System.Func<IComponentContext, JobTemplate> d)
		{
			// The lambda runs once per main scope, and every JobTemplate resolved inside that
			// scope gets the same instance.
			builder.Register(d).SingleInstanceForMainScope().As<JobTemplate>();
		}

		public static ILifetimeScope BeginMainScope(this IContainer container)
		{
			return container.BeginLifetimeScope(ScopeTag);
		}
		
		/// <summary>
		/// Overload for type-based registrations such as RegisterType; Autofac fails to resolve
		/// these from a scope with no MainScope-tagged ancestor.
		/// </summary>
		public static IRegistrationBuilder<T, ConcreteReflectionActivatorData, 
			SingleRegistrationStyle> SingleInstanceForMainScope<T>(this IRegistrationBuilder<T, 
			ConcreteReflectionActivatorData, SingleRegistrationStyle> builder)
		{
			return builder.InstancePerMatchingLifetimeScope(ScopeTag);
		}
		
		/// <summary>
		/// Overload for delegate registrations such as Register(c =&gt; ...), which use
		/// SimpleActivatorData rather than reflection.
		/// </summary>
		public static IRegistrationBuilder<T, SimpleActivatorData, 
			SingleRegistrationStyle> SingleInstanceForMainScope<T>(this IRegistrationBuilder<T, 
			SimpleActivatorData, SingleRegistrationStyle> builder)
		{
			return builder.InstancePerMatchingLifetimeScope(ScopeTag);
		}
		
        public static ILifetimeScope SetScopeLocatorProvider(this ILifetimeScope scope)
        {
            // The locator is built once here, so every later ServiceLocator.Current call resolves
            // from this scope until another provider is set.
            var csl = new AutofacServiceLocator(scope);
            ServiceLocator.SetLocatorProvider(() => csl);
            return scope;
        }
	}
}
