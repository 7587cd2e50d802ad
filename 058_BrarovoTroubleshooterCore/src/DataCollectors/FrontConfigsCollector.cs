using System;
using System.IO;
using System.IO.Compression;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Adds the *.xml files directly inside each user's CashServer folder, with no subfolders.
    /// </summary>
    public sealed class FrontConfigsCollector : FrontBaseCollector
    {
        private const string ConfigFilesMask = "*.xml";

        protected override void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile)
        {
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            foreach (var pair in CashServerPaths)
            {
                // config.xml
                var userName = UsersHelper.GetUserNameBySid(pair.Key);
                // No exists check: the map entry is taken to point at an existing folder.
                ZipHelper.AddFiles(zipFile, Directory.GetFiles(pair.Value, ConfigFilesMask), Path.Combine(userName, CashServerFolder));
            }
        }
    }
}
