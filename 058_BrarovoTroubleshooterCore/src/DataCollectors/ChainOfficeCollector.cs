using System;
using System.Collections.Generic;
using System.IO.Compression;
using JetBrains.Annotations;
using log4net;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Base for collectors working in each user's Chain folder; resolves per-user paths once, then
    /// calls CollectImpl.
    /// </summary>
    public abstract class ChainOfficeCollector : ICollector
    {
        public const string ChainFolder = "Chain";
        protected const string DefaultFolder = "Default";

        /// <summary>
        /// The logger is named after BackOfficeCollector, so these warnings appear under that name.
        /// </summary>
        private readonly ILog log = LogManager.GetLogger(typeof(BackOfficeCollector));

        protected IDictionary<string, string> ChainPaths { get; private set; }

        public void Collect(UsersHelper usersHelper, CollectorParameters parameters, ZipArchive zipFile)
        {
            if (usersHelper == null)
                throw new ArgumentNullException("usersHelper");
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            // SID-to-path map that subclasses read inside CollectImpl.
            ChainPaths = usersHelper.GetUsersPathWithAppFolders(new[] { ChainFolder });
            // Null means no user has the folder; the run ends with a warning instead of an error.
            if (ChainPaths == null)
            {
                log.WarnFormat("No user has {0} folder in braratro data folder", ChainFolder);
                return;
            }

            CollectImpl(parameters, zipFile);
        }

        protected abstract void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile);
    }
}
