/*
 * Base module that gives derived modules the shared AppSettingsProvider instance as
 * SettingsProvider.
 */
using Autofac;
using midaRex.Pos.Common.Config;

namespace midaRex.Pos.Common.DI.Modules
{
    public abstract class AbstractModule : Module
    {
        protected static AbstractAppSettingsProvider SettingsProvider = AppSettingsProvider.Instance;
    }
}
