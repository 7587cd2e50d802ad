using System;
using System.Collections.Generic;
using System.IO.Compression;
using JetBrains.Annotations;
using log4net;
using Brarovo.Troubleshooter.Core.Helper;

namespace Brarovo.Troubleshooter.Core.DataCollectors
{
    /// <summary>
    /// Base for collectors working in each user's RMS folder: it resolves per-user paths once, then
    /// hands off to CollectImpl.
    /// </summary>
    public abstract class BackOfficeCollector : ICollector
    {
        public const string RmsFolder = "RMS";
        protected const string DefaultFolder = "Default";

        private readonly ILog log = LogManager.GetLogger(typeof (BackOfficeCollector));

        protected IDictionary<string, string> RmsPaths { get; private set; }

        public void Collect(UsersHelper usersHelper, CollectorParameters parameters, ZipArchive zipFile)
        {
            if (usersHelper == null)
                throw new ArgumentNullException("usersHelper");
            if (parameters == null)
                throw new ArgumentNullException("parameters");
            if (zipFile == null)
                throw new ArgumentNullException("zipFile");

            // Keys are user SIDs and values are folder paths; subclasses read this map inside
            // CollectImpl.
            RmsPaths = usersHelper.GetUsersPathWithAppFolders(new[] {RmsFolder});
            // A null result means nothing to collect, so the run skips with a warning instead of
            // throwing.
            if (RmsPaths == null)
            {
                log.WarnFormat("No user has {0} folder in braratro data folder", RmsFolder);
                return;
            }

            CollectImpl(parameters, zipFile);
        }

        protected abstract void CollectImpl(
            [NotNull] CollectorParameters parameters,
            [NotNull] ZipArchive zipFile);
    }
}
