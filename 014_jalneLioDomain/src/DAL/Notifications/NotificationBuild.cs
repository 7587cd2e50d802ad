/*
 * Carries the outcome of building one notification (success, skipped or error) and can pass a
 * successful notification to an INotificationsRouter exactly once. Callers either construct it
 * with a router and notification, use the shared Skipped instance, or call Error with an
 * exception. ApplyUncommitted then hands the notification to the router, with or without a
 * transaction name, and remembers a successful hand-off.
 */
using System;

using jalneLio.Domain.DAL.Notifications.Builders;
using jalneLio.Domain.DAL.Notifications.Context;

using NHibernate;

namespace jalneLio.Domain.DAL.Notifications
{
    public class NotificationBuild
    {
        private readonly INotificationsRouter notificationsRouter;

        /// <summary>
        /// Leaves the router null, so every instance built here, including Skipped and Error
        /// results, returns false from ApplyUncommitted without checking or setting alreadyApplied.
        /// </summary>
        protected NotificationBuild()
        {
            this.notificationsRouter = null;
            this.Message = null;
            this.Notification = null;
            this.Result = NotificationBuildResult.Skipped;
        }

        public NotificationBuild(
            INotificationsRouter notificationsRouter,
            INotification notification,
            NotificationBuildResult result = NotificationBuildResult.Success)
        {
            this.notificationsRouter = notificationsRouter;
            this.Notification = notification;
            this.Result = result;
        }

        public NotificationBuildResult Result { get; protected set; }

        /// <summary>
        /// Both conditions are needed: a build created with Success but a null notification still
        /// counts as not successful and is never routed.
        /// </summary>
        public bool IsSuccess => this.Result == NotificationBuildResult.Success && this.Notification != null;

        public bool IsError => this.Result == NotificationBuildResult.Error;

        public string Message { get; protected set; }

        public INotification Notification { get; protected set; }

        public static NotificationBuild Error(Exception ex)
        {
            return new NotificationBuild
            {
                Message = ex.Message,
                Notification = null,
                Result = NotificationBuildResult.Error
            };
        }

        /// <summary>
        /// One shared instance is created once and returned on every access; it has no router, so
        /// applying it is always a harmless false.
        /// </summary>
        public static NotificationBuild Skipped { get; } = new NotificationBuild();

        /// <summary>
        /// Set only after the router reports success, so a failed or rejected attempt can be
        /// retried, while a second apply after success throws.
        /// </summary>
        private bool alreadyApplied;

        /// <summary>
        /// Returns true only when this build is successful and the router accepts the notification
        /// in the given session; a build without a router returns false before the duplicate check,
        /// so it never throws.
        /// </summary>
        public bool ApplyUncommitted(ISession session, INotificationsRouterContext context = null)
        {
            if (this.notificationsRouter == null) return false;

            if (this.alreadyApplied)
            {
                throw new InvalidOperationException("Notification already applied");
            }

            if (this.IsSuccess && this.notificationsRouter.ApplyUncommitted(session, this.Notification, context))
            {
                this.alreadyApplied = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same sequence as the overload above, but the router also receives a transaction name.
        /// </summary>
        public bool ApplyUncommitted(ISession session, string transactionName, INotificationsRouterContext context = null)
        {
            if (this.notificationsRouter == null) return false;

            if (this.alreadyApplied)
            {
                throw new InvalidOperationException("Notification already applied");
            }

            if (this.IsSuccess &&
                this.notificationsRouter.ApplyUncommitted(session, transactionName, this.Notification, context))
            {
                this.alreadyApplied = true;
                return true;
            }

            return false;
        }
    }
}
