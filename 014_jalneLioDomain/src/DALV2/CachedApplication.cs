/*
 * Holds a read-only snapshot of an Application row, filled from the static projection rather than
 * from a tracked entity. Each projection entry reads one property of Application and gives it an
 * alias equal to the nameof of the same-named property here, so query results can be matched to
 * properties by name. Id is not declared here and comes from the base CachedEntity. The properties
 * have private setters and the constructor is protected, so ordinary callers can neither build nor
 * change an instance.
 */
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Criterion;
using System;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.ApplicationMarket;
using jalneLio.Domain.DAL;
using static jalneLio.Common.Hibernate.NHibernateExtensions;

#nullable enable

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// Adding a field means adding both a property below and a Projection entry aliased with its
	/// nameof. A property with no entry is not among the projected values. Renaming a property
	/// keeps the alias in step, because nameof follows the rename.
	/// </summary>
	public class CachedApplication : CachedEntity<Application>, IApplication
	{
		/// <summary>
		/// Используется при выборке с помощью NoTracking.
		/// </summary>
		public static readonly IProjection Projection = CachingProjectionList.Create()
			.Add(Projections.Property<Application>(x => x.Id), nameof(Id))
			.Add(Projections.Property<Application>(x => x.ApplicationType), nameof(ApplicationType))
			.Add(Projections.Property<Application>(x => x.AppStoreUrl), nameof(AppStoreUrl))
			.Add(Projections.Property<Application>(x => x.CanHaveManyApiClients), nameof(CanHaveManyApiClients))
			.Add(Projections.Property<Application>(x => x.ConnectionManualUrl), nameof(ConnectionManualUrl))
			.Add(Projections.Property<Application>(x => x.CrmAppKey), nameof(CrmAppKey))
			.Add(Projections.Property<Application>(x => x.Description), nameof(Description))
			.Add(Projections.Property<Application>(x => x.DevelopersEmail), nameof(DevelopersEmail))
			.Add(Projections.Property<Application>(x => x.GooglePlayUrl), nameof(GooglePlayUrl))
			.Add(Projections.Property<Application>(x => x.IsActiveInCrm), nameof(IsActiveInCrm))
			.Add(Projections.Property<Application>(x => x.IsDeleted), nameof(IsDeleted))
			.Add(Projections.Property<Application>(x => x.LastUpdateDateForCrmData), nameof(LastUpdateDateForCrmData))
			.Add(Projections.Property<Application>(x => x.LogoUrl), nameof(LogoUrl))
			.Add(Projections.Property<Application>(x => x.Name), nameof(Name))
			.Add(Projections.Property<Application>(x => x.SettingsButtonName), nameof(SettingsButtonName))
			.Add(Projections.Property<Application>(x => x.SettingsUrl), nameof(SettingsUrl))
			.Add(Projections.Property<Application>(x => x.SubscriptionNotPossibleMessage), nameof(SubscriptionNotPossibleMessage))
			.Add(Projections.Property<Application>(x => x.UserManualUrl), nameof(UserManualUrl))
			.Add(Projections.Property<Application>(x => x.WebSiteUrl), nameof(WebSiteUrl));

		/// <summary>
		/// Protected and parameterless, so callers cannot create an instance directly. Every
		/// property keeps its default value until it is set through its private setter.
		/// </summary>
		protected CachedApplication() { }

		/// <summary>
		/// A non-nullable value projected straight from Application.ApplicationType, unlike the
		/// string properties here, which may be null.
		/// </summary>
		public ApplicationType ApplicationType { get; private set; }

		public string? AppStoreUrl { get; private set; }

		public bool CanHaveManyApiClients { get; private set; }

		public string? ConnectionManualUrl { get; private set; }

		public string? CrmAppKey { get; private set; }

		public string? Description { get; private set; }

		public string? DevelopersEmail { get; private set; }

		public string? GooglePlayUrl { get; private set; }

		public bool IsActiveInCrm { get; private set; }

		public bool IsDeleted { get; private set; }

		/// <summary>
		/// Nullable, so a missing update date in the source stays null instead of becoming a
		/// default DateTime.
		/// </summary>
		public DateTime? LastUpdateDateForCrmData { get; private set; }

		public string? LogoUrl { get; private set; }

		public string? Name { get; private set; }

		public string? SettingsButtonName { get; private set; }

		public string? SettingsUrl { get; private set; }

		public string? SubscriptionNotPossibleMessage { get; private set; }

		public string? UserManualUrl { get; private set; }

		public string? WebSiteUrl { get; private set; }

	} // CachedApplication
}
