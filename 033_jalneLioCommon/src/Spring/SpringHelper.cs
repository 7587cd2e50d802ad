/*
 * Creates Spring XML contexts from files under the application's Config/Spring folder. It also
 * registers one context as the process-wide default and points the Common Service Locator at it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonServiceLocator;
using Spring.Context;
using Spring.Context.Support;

namespace jalneLio.Common.Spring
{
    public static class SpringHelper
    {
        public static void RegisterDefaultContext(IEnumerable<string> configNames, IApplicationContext parentContext = null, string contextName = "")
        {
            var context = CreateSpringContext(configNames, parentContext, contextName);
            var springServiceLocator = new SpringServiceLocator();
            // The locator reads ContextRegistry on every call, so it uses whichever context is
            // registered at the time of each lookup.
            ServiceLocator.SetLocatorProvider(() => springServiceLocator);
            ContextRegistry.RegisterContext(context);
        }

        public static IApplicationContext CreateSpringContext(IEnumerable<string> configNames, IApplicationContext parentContext, string contextName)
        {
            var appRoot = AppDomain.CurrentDomain.BaseDirectory;
            var configDir = $"file://{appRoot}/Config/Spring/";
            var configLocations = configNames.Select(name => Path.Combine(configDir, name)).ToArray();

            return new XmlApplicationContext(new XmlApplicationContextArgs(contextName, parentContext, configLocations, null, true, true));
        }
    }
}
