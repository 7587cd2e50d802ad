using Autofac;
using midaRex.Pos.Common.Config;

namespace midaRex.Pos.Common.DI.Modules
{
    /// <summary>
    /// Base for Autofac modules, giving each one the same static application settings provider.
    /// </summary>
    public abstract class AbstractModule : Module
    {
        protected static AbstractAppSettingsProvider SettingsProvider = AppSettingsProvider.Instance;
    }
}
