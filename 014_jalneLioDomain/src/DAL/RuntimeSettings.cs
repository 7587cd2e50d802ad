/*
 * Holds four boolean runtime switches that are read through properties and can be changed by name
 * while the program runs. A single instance is resolved from the service locator on first use of
 * Instance and cached in a static field. Update maps a property name to its backing field and
 * changes it through UpdateInternal, which logs only real changes. Names that match no property
 * are reported as errors and ignored.
 */
using CommonServiceLocator;

using jalneLio.Common.Logging;


namespace jalneLio.Domain.DAL
{
    public class RuntimeSettings
    {
        private static RuntimeSettings instance;

        /// <summary>
        /// Resolves the registered RuntimeSettings on first access and returns the cached object
        /// afterwards, so later registrations do not replace it.
        /// </summary>
        public static RuntimeSettings Instance => instance ?? (instance = ServiceLocator.Current.GetInstance<RuntimeSettings>());

        /// <summary>
        ///     does category account in limit or not
        /// </summary>
        private bool areDeletedGuestCategoriesAccountedInCategoriesAmountLimit;

        private bool usePosSyncRequestsLimiter;

        private bool logCacheLocksTime;

        private bool useMarketingCampaignByCompanyCaches;

        /// <summary>
        /// The constructor parameter logCacheWriteLocks sets the field behind LogCacheLocksTime;
        /// the names differ but refer to one switch.
        /// </summary>
        public RuntimeSettings(
            bool areDeletedGuestCategoriesAccountedInCategoriesAmountLimit,
            bool usePosSyncRequestsLimiter,
            bool logCacheWriteLocks,
            bool useMarketingCampaignByCompanyCaches)
        {
            this.areDeletedGuestCategoriesAccountedInCategoriesAmountLimit =
                areDeletedGuestCategoriesAccountedInCategoriesAmountLimit;
            this.usePosSyncRequestsLimiter = usePosSyncRequestsLimiter;
            this.logCacheLocksTime = logCacheWriteLocks;
            this.useMarketingCampaignByCompanyCaches = useMarketingCampaignByCompanyCaches;
        }

        /// <summary>
        /// The case labels are the property names produced by nameof, so callers must pass a name
        /// such as "UsePosSyncRequestsLimiter" exactly; any other string changes nothing and only
        /// logs an error when a logger is given.
        /// </summary>
        public void Update(string optionName, bool newValue, ILog logger = null)
        {
            switch (optionName)
            {
                case nameof(this.AreDeletedGuestCategoriesAccountedInCategoriesAmountLimit):
                    UpdateInternal(ref this.areDeletedGuestCategoriesAccountedInCategoriesAmountLimit, newValue, optionName, logger);
                    break;
                case nameof(this.UsePosSyncRequestsLimiter):
                    UpdateInternal(ref this.usePosSyncRequestsLimiter, newValue, optionName, logger);
                    break;
                case nameof(this.LogCacheLocksTime):
                    UpdateInternal(ref this.logCacheLocksTime, newValue, optionName, logger);
                    break;
                case nameof(this.UseMarketingCampaignByCompanyCaches):
                    UpdateInternal(ref this.useMarketingCampaignByCompanyCaches, newValue, optionName, logger);
                    break;
                default:
                    logger?.Error($"Option {optionName} is not supported.");
                    break;
            }
        }

        /// <summary>
        /// Writes through ref into the chosen field. If the field already holds newValue, nothing
        /// is logged or written; for example, false to true logs "Was: False, new value: True" and
        /// then stores true.
        /// </summary>
        private static void UpdateInternal(ref bool option, bool newValue, string optionName, ILog logger)
        {
            if (option == newValue) return;

            logger?.Debug($"Updating runtime settings for '{optionName}'. Was: {option}, new value: {newValue}.");
            option = newValue;
        }

        public bool AreDeletedGuestCategoriesAccountedInCategoriesAmountLimit =>
            this.areDeletedGuestCategoriesAccountedInCategoriesAmountLimit;

        public bool UsePosSyncRequestsLimiter => this.usePosSyncRequestsLimiter;

        public bool LogCacheLocksTime => this.logCacheLocksTime;

        public bool UseMarketingCampaignByCompanyCaches => this.useMarketingCampaignByCompanyCaches;
    }
}
