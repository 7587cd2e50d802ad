/*
 * Builds the application's Autofac container and then points the global configuration helper at a
 * registered placeholder source. Modules come from this assembly first, then from the caller's
 * extra registrations, and the build callback runs once the container exists.
 */
using System;
using Autofac;
using jalneLio.Common;
using System.Reflection;
using Autofac.Builder;

namespace midaRex.Pos.Common.DI
{
	public static class DiHelper
	{
		public static IContainer BuildContainer(Action<ContainerBuilder> additional = null)
		{
			var builder = new ContainerBuilder();
			
			var asm = Assembly.GetExecutingAssembly();
			builder.RegisterAssemblyModules(asm);

			// These registrations come after the assembly modules, so by Autofac's default a later
			// registration of the same service is the one that gets resolved.
			if (additional != null)
				additional.Invoke(builder);

			// The callback runs after Build, so everything registered above can be resolved inside
			// it.
			builder.RegisterBuildCallback(RegisterBuildCallback);

			return builder.Build(ContainerBuildOptions.None);
		}

		private static void RegisterBuildCallback(ILifetimeScope scope)
		{
			SetConfigPlaceholderSource(scope);
		}
		
		private static void SetConfigPlaceholderSource(IComponentContext context)
		{
			// If no IPropertyPlaceholderSource is registered, Resolve throws and the build fails.
			var placeholderSource = context.Resolve<IPropertyPlaceholderSource>();
			ConfigHelper.Instance.SetPlaceholderSource(placeholderSource);
		}
	}
}
