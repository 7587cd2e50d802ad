using System.IO;
using System.Linq;
using Autofac;
using Quarimex.Pos.Dal.Hibernate;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common;

namespace midaRex.Pos.Common.DI.Modules
{
    public class RepositoryModule : AbstractModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Returns null when the setting is absent; that null goes straight to
            // LiteDbOrderRepository.
            string ordersLiteDbFolderName = SettingsProvider.GetStringValue("db.liteDbFolderName", null);

            if (SettingsProvider.GetBoolValue("IsTestEnvironment"))
            {
                // In test environments each drive gets its own folder, for example a working
                // directory on D:\ gives name_d.
                char firstLetterFromPath = Path.GetPathRoot(System.Environment.CurrentDirectory).ToLowerInvariant().FirstOrDefault();
                // A path with no drive letter leaves the name unchanged.
                if (firstLetterFromPath.IsLatinLetter())
                {
                    ordersLiteDbFolderName += "_" + firstLetterFromPath;
                }
            }

            builder.Register(c=>new LiteDbOrderRepository(ordersLiteDbFolderName))
                .SingleInstanceForMainScope()
                .As<IOrderRepository>();

            // The factory uses the order repository from the same main scope.
            builder.Register(c=>new PosRepositoryFactory(c.Resolve<IOrderRepository>()))
                .SingleInstanceForMainScope()
                .As<IPosRepositoryFactory>();
        }
    }
}
