using System;
using System.IO;
using System.IO.Compression;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Adds every file in each user's synchronization folder without date filtering; subfolders are
    /// not included.
    /// </summary>
    public sealed class FrontSynchronizationCollector : FrontBaseCollector
    {
        private const string SynchronizationFolder = @"EntitiesStorage\Synchronization";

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
                var sourcePath = Path.Combine(sidPathPair.Value, SynchronizationFolder);
                var destinationPath = Path.Combine(userName, CashServerFolder, SynchronizationFolder);

                // The folder is optional; "*.*" takes every file directly inside it.
                if (Directory.Exists(sourcePath))
                    ZipHelper.AddFiles(zipFile, Directory.GetFiles(sourcePath, "*.*"), destinationPath);
            }
        }
    }
}
