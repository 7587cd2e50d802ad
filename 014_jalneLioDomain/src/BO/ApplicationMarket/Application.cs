/*
 * Persisted application-market entry with display texts, store, settings and manual links, a CRM
 * key and activity state with the time its CRM data was last refreshed, a screenshot list, and
 * options such as whether several API clients are allowed. It is logically deletable through
 * IsDeleted and WhenDeleted. Every property is publicly settable, and the public constructor
 * assigns nothing.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
namespace jalneLio.Domain.BO.ApplicationMarket
{
    public class Application : BaseEntity, ILogicallyDeletable, ILogicallyDeletableReadonly
    {
        public Application() { }

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual string WebSiteUrl { get; set; }

        public virtual string AppStoreUrl { get; set; }

        public virtual string GooglePlayUrl { get; set; }

        public virtual ApplicationType ApplicationType { get; set; }

        public virtual string LogoUrl { get; set; }

        public virtual string SettingsUrl { get; set; }

        public virtual string CrmAppKey { get; set; }

        public virtual bool IsActiveInCrm { get; set; }
        
        public virtual DateTime? LastUpdateDateForCrmData { get; set; }

        /// <summary>
        /// Not initialized by the constructor, so it stays null on a freshly created instance until
        /// assigned.
        /// </summary>
        public virtual IList<ApplicationScreenshot> Screenshots { get; set; }

        public virtual string SubscriptionNotPossibleMessage { get; set; }

        public virtual string ConnectionManualUrl { get; set; }

        public virtual string UserManualUrl { get; set; }

        public virtual bool CanHaveManyApiClients { get; set; }

        public virtual string DevelopersEmail { get; set; }

        public virtual string SettingsButtonName { get; set; }

        public override string ToString()
        {
            return $"Id:{Id}, Name:{Name}";
        }

        public virtual bool IsDeleted { get; set; }

        public virtual DateTime? WhenDeleted { get; set; }
    }
}
