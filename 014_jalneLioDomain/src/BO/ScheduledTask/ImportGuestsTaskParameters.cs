/*
 * Holds the settings of a guest import: the expected guest count, CSV separator, allowed failures,
 * target categories, an optional organization id and a result address. Validate checks nothing. At
 * run time the task needs a company id, a support or administrator user, and an existing company.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.ScheduledTask
{
    [DataContract]
    public class ImportGuestsTaskParameters : ScheduledTaskParameters
    {       
        public const int DefaultBatchSize = 1;

        protected ImportGuestsTaskParameters() : base()
        {            
            GuestCategories = Array.Empty<Guid>();
        }        

        public ImportGuestsTaskParameters(
            int totalGuests,
            char csvSeparator,
            int failsAllowed,
            Guid[] guestCategories = null,
            Guid? corporateNutritionOrganizationId = null,
            string sendResultsToEmail = null)
            : base()
        {
            // Both constructors guarantee a non-null categories array; a null argument becomes an
            // empty one.
            GuestCategories = guestCategories ?? Array.Empty<Guid>();
            TotalGuests = totalGuests;
            CsvSeparator = csvSeparator;
            CorporateNutritionOrganizationId = corporateNutritionOrganizationId;
            FailsAllowed = failsAllowed;
            SendResultsToEmail = sendResultsToEmail;            
        }

        [DataMember]
        public int TotalGuests { get; protected set; }

        [DataMember]
        public string SendResultsToEmail { get; protected set; }

        [DataMember]
        public char CsvSeparator { get; protected set; }

        [DataMember]
        public Guid[] GuestCategories { get; protected set; }

        [DataMember]
        public int FailsAllowed { get; protected set; }

        [DataMember]
        public Guid? CorporateNutritionOrganizationId { get; protected set; }

        public override void Validate()
        {
        }

        /// <summary>
        /// Checks run in this order: company id, role, then a database lookup. A user without
        /// rights therefore never triggers the lookup.
        /// </summary>
        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            if (task.CompanyId == null)
            {
                throw new ArgumentException("CompanyId should be defined.", nameof(task.CompanyId));
            }

            CheckIsAdminOrSupport(task.UserName, "Only support or administrators can import guests.");

            var organizationOrNetworkId = DAL.DALs.Company.TryGetOrganizationOrNetworkIdByCompanyId(task.CompanyId.Value);

            // A null result means no company with that id exists.
            if (organizationOrNetworkId == null)
            {
                throw new InvalidOperationException($"Company with Id {task.CompanyId} not found.");
            }
        }
    }
}
