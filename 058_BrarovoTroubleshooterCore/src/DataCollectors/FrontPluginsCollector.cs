using System;
using System.IO;
using System.IO.Compression;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Copies each user's plugin storage and plugin config trees, including subfolders.
    /// </summary>
    public sealed class FrontPluginsCollector : FrontBaseCollector
    {
        private const string PluginsStorageFolder = @"EntitiesStorage\Plugins";
        private const string PluginsConfigsFolder = @"PluginConfigs";

        protected override void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            foreach (var sidPathPair in CashServerPaths)
            {
                var userName = UsersHelper.GetUserNameBySid(sidPathPair.Key);
                {
                    var sourcePath = Path.Combine(sidPathPair.Value, PluginsStorageFolder);
                    var destinationPath = Path.Combine(userName, CashServerFolder, PluginsStorageFolder);
                    // Each tree is optional; a missing folder is skipped.
                    if (Directory.Exists(sourcePath))
                        FileHelper.AddFilesAndSubFoldersToZipFile(sourcePath, destinationPath, zipFile);
                }

                {
                    var sourcePath = Path.Combine(sidPathPair.Value, PluginsConfigsFolder);
                    var destinationPath = Path.Combine(userName, CashServerFolder, PluginsConfigsFolder);
                    if (Directory.Exists(sourcePath))
                        FileHelper.AddFilesAndSubFoldersToZipFile(sourcePath, destinationPath, zipFile);
                }
            }
        }
    }
}
