using System;
using System.IO;
using System.IO.Compression;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Adds the *.xml configs from each user's RMS config folder and from its Default subfolder.
    /// </summary>
    public sealed class BackOfficeConfigsCollector : BackOfficeCollector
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

            // Each user's files go under a folder named after that user, so users with the same
            // file names do not collide.
            foreach (var pair in RmsPaths)
            {
                string path;

                // Конфиги из пользовательской папки
                var userName = UsersHelper.GetUserNameBySid(pair.Key);
                path = Path.Combine(pair.Value, ConfigFolder);
                // A missing folder is skipped, since Directory.GetFiles would throw on it.
                if (Directory.Exists(path))
                {
                    ZipHelper.AddFiles(zipFile, Directory.GetFiles(path, ConfigFilesMask), Path.Combine(userName, RmsFolder, ConfigFolder));
                }

                // Конфиги из папки по умолчанию
                path = Path.Combine(pair.Value, DefaultFolder, ConfigFolder);
                if (Directory.Exists(path))
                {
                    ZipHelper.AddFiles(zipFile, Directory.GetFiles(path, ConfigFilesMask), Path.Combine(userName, RmsFolder, DefaultFolder, ConfigFolder));
                }
            }
        }
    }
}
