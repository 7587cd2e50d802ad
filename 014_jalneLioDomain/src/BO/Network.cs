/*
 * Persistent network of organizations owned by a company, with a name, external id,
 * logical-deletion fields and a transition status. The settings for added organizations are a flag
 * set, and each flag is changed through UpdateSettingsForAddedOrganizations.
 * ForcedSyncForAddedOrganizations mirrors the ForcedSync flag and also keeps its own backing
 * field.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;
using NetworkSettingsForAddedOrganizations = jalneLio.Service.Contracts.CompanyExport.Data.NetworkSettingsForAddedOrganizations;

namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Сеть
	/// </summary>
    public class Network : BaseRevisionEntity, ILogicallyDeletable, ICompanyEntity, INetwork, ICompanyExportEntity, IOrganizationOrNetworkBriefInfo
	{
        protected Network() { }

        public Network( string name, string externalId, Company company )
        {
            Name = name;
            ExternalId = externalId;
            Company = company;
        }

	    /// <summary>
	    /// Получает или задает имя сети
	    /// </summary>
	    public virtual string Name { get; set; }

	    /// <summary>
	    /// Получает или задает идентификатор бара из Клиента
	    /// </summary>
	    public virtual string ExternalId { get; set; }

	    public virtual Company Company { get; protected set; }

		public virtual short CompanyId => Company.Id;

		public override string ToString()
		{
			return $"id:{Id},name:{Name},companyId:{CompanyId}";
		}

		/// <summary>
		/// Both operators call the static object.Equals, which handles null operands before calling
		/// the instance Equals.
		/// </summary>
		public static bool operator ==( Network left, Network right )
		{
			return Equals( left, right );
		}

		public static bool operator !=( Network left, Network right )
		{
			return !Equals( left, right );
		}

		public virtual bool IsDeleted { get; set; }

		public virtual DateTime? WhenDeleted { get; set; }

		[CompanyExportIgnore]
		public virtual TransitionStatus TransitionStatus { get; set; }

		private bool forcedSyncForAddedOrganizations;
		public virtual bool ForcedSyncForAddedOrganizations
		{
			// Reports true when either the backing field or the ForcedSync flag is set.
			get => forcedSyncForAddedOrganizations || SettingsForAddedOrganizations.HasFlag( NetworkSettingsForAddedOrganizations.ForcedSync );
			set
			{
				forcedSyncForAddedOrganizations = value;
				// Setting the property keeps the field and the flag in step.
				UpdateSettingsForAddedOrganizations( NetworkSettingsForAddedOrganizations.ForcedSync, value );
			}
		}

		public virtual NetworkSettingsForAddedOrganizations SettingsForAddedOrganizations { get; set; }

		/// <summary>
		/// flag must be a single flag. A combined value throws ArgumentOutOfRangeException before
		/// the settings are touched.
		/// </summary>
		public virtual void UpdateSettingsForAddedOrganizations( NetworkSettingsForAddedOrganizations flag, bool value )
		{
			if ( !BitwiseHelper.CheckOnlyOneBitIsSet( (int)flag ) )
				throw new ArgumentOutOfRangeException( nameof( flag ), flag, "Only one flag expected." );

			// When the flag is already in the requested state, nothing is written.
			if ( SettingsForAddedOrganizations.HasFlag( flag ) == value )
				return;

			if ( value )
			{
				SettingsForAddedOrganizations |= flag;
			}
			else
			{
				SettingsForAddedOrganizations &= ~flag;
			}
		}
	}
}
