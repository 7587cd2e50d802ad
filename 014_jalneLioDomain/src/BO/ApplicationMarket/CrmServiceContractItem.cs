/*
 * Persisted CRM service-contract line tying an extended organization to an application-market
 * product, with quantity, status, and start, due, end and last-update dates. The organization and
 * product are exposed both as navigation properties and as derived ids, and the organization is
 * also presented through IOrganizationLinkedEntity.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
namespace jalneLio.Domain.BO.ApplicationMarket
{
    /// <inheritdoc cref="IOrganizationLinkedEntity" />
    public class CrmServiceContractItem : BaseRevisionEntity, IOrganizationLinkedEntity, ICompanyExportEntity
    {
        public virtual long ServiceContractId { get; set; }

        public virtual long ServiceContractLineId { get; set; }

        public virtual long ProductQuantity { get; set; }

        public virtual CrmServiceContractStatus Status { get; set; }

        public virtual DateTime StartDate { get; set; }

        public virtual DateTime DueDate { get; set; }

        public virtual DateTime? EndDate { get; set; }

        public virtual DateTime? LastUpdateDate { get; set; }

        /// <summary>
        /// Explicit interface member that hands out the OrganizationExtended link wherever only
        /// IOrganizationLinkedEntity is known.
        /// </summary>
        [CompanyExportIgnore]
        Organization IOrganizationLinkedEntity.Organization => Organization;
        
        public virtual OrganizationExtended Organization { get; set; }

        public virtual Guid OrganizationId => Organization.Id;

        [CompanyExportDbColumnName("AppMarketProductId")]
        public virtual AppMarketProduct Product { get; set; }

        public virtual Guid ProductId => Product.Id;

        public override string ToString()
        {
            // Reads Organization.Id and Product.Id directly, so it throws when either link is
            // missing.
            return $"{base.ToString()}:Id={Id}, ServiceContractId={ServiceContractId}, ServiceContractLineId={ServiceContractLineId}, ProductQuantity={ProductQuantity}, Status={Status}, StartDate={StartDate}, DueDate={DueDate}, EndDate={EndDate}, LastUpdateDate={LastUpdateDate}, OrganizationId={Organization.Id}, ProductId={Product.Id}";
        }
    }
}
