/*
 * Defines the scheduled task that deletes guest categories of one company, and its parameters: the
 * category ids and the e-mail addresses that receive the results. Validate does nothing, so every
 * check runs at run time against the task. The company must be set and must exist, the category
 * list must not be empty, and every address must be non-empty.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using jalneLio.Service.Contracts.Data.ScheduledTask;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class DeleteGuestCategoryTask : ScheduledTask<DeleteGuestCategoryTaskParameters, ScheduledDeleteCategoryResult>
    {
        public override bool RequiresUpdateOnTaskCancel => true;

        public DeleteGuestCategoryTask() : base()
        {
        }

        public override ScheduledTaskType TaskType => ScheduledTaskType.DeleteGuestCategory;
    }    

    [DataContract]
    public class DeleteGuestCategoryTaskParameters : ScheduledTaskParameters
    {
        public const int DefaultBatchSize = 5000;

        protected DeleteGuestCategoryTaskParameters() : base()
        {
            GuestCategories = Array.Empty<Guid>();
        }

        /// <summary>
        /// A single id is wrapped in a one-element array. Calling with no addresses leaves an empty
        /// array, which the run-time check then rejects.
        /// </summary>
        public DeleteGuestCategoryTaskParameters(Guid categoryId, params string[] sendResultsToEmails) 
            : base()
        {
            GuestCategories = new[] { categoryId };
            SendResultsToEmails = sendResultsToEmails;
        }

        public DeleteGuestCategoryTaskParameters(Guid[] guestCategories, params string[] sendResultsToEmails)
            : base()
        {
            GuestCategories = guestCategories;
            SendResultsToEmails = sendResultsToEmails;
        }

        [DataMember] 
        public string[] SendResultsToEmails { get; protected set; }

        [DataMember]
        public Guid[] GuestCategories { get; protected set; }        

        public override void Validate()
        {
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            if (task.CompanyId == null)
            {
                throw new ArgumentException("CompanyId should be defined.", nameof(task.CompanyId));
            }

            // A null result means no company with that id was found.
            var organizationOrNetworkId = DALs.Company.TryGetOrganizationOrNetworkIdByCompanyId(task.CompanyId.Value);
            
            if (organizationOrNetworkId == null)
            {
                throw new InvalidOperationException($"Company with Id {task.CompanyId} not found.");
            }            

            // With a null array the conditional access yields null, which is not equal to 0, so
            // only an empty array throws here.
            if (GuestCategories?.Length == 0)
            {
                throw new ArgumentNullException(nameof(GuestCategories), "No categories to delete");
            }            

            if (SendResultsToEmails.IsNullOrEmpty() || SendResultsToEmails.Any(e => e.IsNullOrEmpty()))
            {
                throw new ArgumentNullException(nameof(SendResultsToEmails), "Emails is null or empty");
            }
        }
    }
}
