using System;
using System.IO;
using System.IO.Compression;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Adds the files in each user's EntitiesStorage folder and its Entities subfolder; deeper
    /// subfolders are not included.
    /// </summary>
    public sealed class FrontEntitiesCollector : FrontBaseCollector
    {
        private const string EntitiesStorageFolder = "EntitiesStorage";
        private const string EntitiesFolder = "Entities";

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
                var entitiesStoragePath = Path.Combine(sidPathPair.Value, EntitiesStorageFolder);
                // This relative path is reused as the archive prefix under the user's name.
                var userEntitiesStoragePath = Path.Combine(CashServerFolder, EntitiesStorageFolder);
                // Each level is checked separately; Entities may exist without top-level files,
                // and the reverse.
                if (Directory.Exists(entitiesStoragePath))
                    ZipHelper.AddFiles(zipFile, Directory.GetFiles(entitiesStoragePath, "*.*"), Path.Combine(userName, userEntitiesStoragePath));

                var entitiesPath = Path.Combine(entitiesStoragePath, EntitiesFolder);
                if (Directory.Exists(entitiesPath))
                    ZipHelper.AddFiles(zipFile, Directory.GetFiles(entitiesPath, "*.*"), Path.Combine(userName, userEntitiesStoragePath, EntitiesFolder));
            }
        }
    }
}
