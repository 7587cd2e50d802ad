using System;
using System.IO;
using System.IO.Compression;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Adds the *.xml configs from each user's Chain config folder and from its Default subfolder.
    /// </summary>
    public sealed class ChainOfficeConfigsCollector : ChainOfficeCollector
    {
        private const string ConfigFolder = "config";
        private const string ConfigFilesMask = "*.xml";

        protected override void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            // Each user gets their own archive branch, so same-named files from different users do
            // not clash.
            foreach (var pair in ChainPaths)
            {
                string path;

                // Конфиги из пользовательской папки
                var userName = UsersHelper.GetUserNameBySid(pair.Key);
                path = Path.Combine(pair.Value, ConfigFolder);
                // Missing folders are skipped, since Directory.GetFiles would throw on them.
                if (Directory.Exists(path))
                {
                    ZipHelper.AddFiles(zipFile, Directory.GetFiles(path, ConfigFilesMask), Path.Combine(userName, ChainFolder, ConfigFolder));
                }

                // Конфиги из папки по умолчанию
                path = Path.Combine(pair.Value, DefaultFolder, ConfigFolder);
                if (Directory.Exists(path))
                {
                    ZipHelper.AddFiles(zipFile, Directory.GetFiles(path, ConfigFilesMask), Path.Combine(userName, ChainFolder, DefaultFolder, ConfigFolder));
                }
            }
        }
    }
}
