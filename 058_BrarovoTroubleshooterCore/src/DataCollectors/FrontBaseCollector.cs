using System;
using System.Collections.Generic;
using System.IO.Compression;
using JetBrains.Annotations;
using log4net;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Base for collectors working in each user's CashServer folder; resolves paths once, then
    /// calls CollectImpl.
    /// </summary>
    public abstract class FrontBaseCollector : ICollector
    {
        public const string CashServerFolder = "CashServer";

        private readonly ILog log = LogManager.GetLogger(typeof(FrontBaseCollector));

        protected IDictionary<string, string> CashServerPaths { get; private set; }

        public void Collect(UsersHelper usersHelper, CollectorParameters parameters, ZipArchive zipFile)
        {
            if (usersHelper == null)
                throw new ArgumentNullException("usersHelper");
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            // SID-to-path map that subclasses read inside CollectImpl.
            CashServerPaths = usersHelper.GetUsersPathWithAppFolders(new[] { CashServerFolder });
            // Null means nothing to collect; the run logs a warning and returns.
            if (CashServerPaths == null)
            {
                log.WarnFormat("No user has {0} folder in braratro data folder", CashServerFolder);
                return;
            }

            CollectImpl(parameters, zipFile);
        }

        protected abstract void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile);
    }
}
