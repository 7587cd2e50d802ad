/*
 * Autofac module that registers the LiteDB order repository and the repository factory built on
 * it. Both get one instance per main scope. In a test environment, the database folder name gets
 * the current drive letter added, so runs from different drives use separate folders.
 */
using System.IO;
using System.Linq;
using Autofac;
using Quarimex.Pos.Dal.Hibernate;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common;
using midaRex.Pos.Common.Config;

namespace midaRex.Pos.Common.DI.Modules
{
	public class RepositoryModule : AbstractModule
	{
		protected override void Load(ContainerBuilder builder)
		{
			// Read once at module load; the final folder name is captured by the lambda below.
			var ordersLiteDbFolderName = SettingsProvider.GetStringValue(ConfigProperties.DBFolder);
			var isTestEnvironment = SettingsProvider.GetBoolValue(ConfigProperties.IsTestEnvironment); 
			if (isTestEnvironment)
			{
				// Lowercase first character of the current directory's root, for example 'c' for
				// C:\.
				var driveLetter = Path.GetPathRoot(System.Environment.CurrentDirectory).ToLowerInvariant().FirstOrDefault();
				if (EncodingHelper.IsLatinLetter(driveLetter))
				{
					// Example: a folder named Orders run from D:\ becomes Orders_d.
					ordersLiteDbFolderName += "_" + driveLetter;
				}
			}
			builder.Register(c => 
				new LiteDbOrderRepository(ordersLiteDbFolderName))
				.SingleInstanceForMainScope()
				.As<IOrderRepository>();
				
			// The factory gets the IOrderRepository from the same resolving context, so within a
			// main scope it shares the single repository instance.
			builder.Register(c => 
				new PosRepositoryFactory(c.Resolve<IOrderRepository>())).SingleInstanceForMainScope().As<IPosRepositoryFactory>();
		}
	}
}
