/*
 * Parameters and pre-run checks for the company deletion task. Validate only bounds the retry
 * count. CheckRuntimeParameters requires company and organization ids and an administrator or
 * operator user. It then cross-checks the task against the organization or network found by
 * company id: the ids and the name must match. If nothing is found, the task must already be at or
 * past the stage that deletes the organization.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Domain.DAL;
using static jalneLio.Domain.DAL.Repositories;

namespace jalneLio.Domain.BO.ScheduledTask
{
    [DataContract]
    public class DeleteCompanyTaskParameters : ScheduledTaskParameters
    {
        public const int DefaultBatchSize = 1000;
        public const int DefaultAllowedFailsToKeepStage = 3;

        protected DeleteCompanyTaskParameters() : base()
        {
        }

        /// <summary>
        /// Does not call Validate, so a negative count is only rejected when Validate is called.
        /// </summary>
        public DeleteCompanyTaskParameters(int allowedFailsToKeepStage = DefaultAllowedFailsToKeepStage)
            : base()
        {
            AllowedFailsToKeepStage = allowedFailsToKeepStage;
        }

        /// <summary>
        /// Allowed repeats attempts when run DELETE sql command.
        /// </summary>
        [DataMember(Name = "allowedFailsToKeepStage")]
        public int AllowedFailsToKeepStage { get; protected set; }

        public override void Validate()
        {
            // Zero passes; only negative counts throw.
            if(AllowedFailsToKeepStage < 0)
            {
                throw new InvalidOperationException("AllowedFailsToKeepStage can't be less than zero.");
            }
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            if(task.CompanyId == null)
            {
                throw new ArgumentNullException(nameof(task.CompanyId), "CompanyId should be defined.");
            }

            if(task.OrganizationOrNetworkId == null)
            {
                throw new ArgumentNullException(nameof(task.OrganizationOrNetworkId), "OrganizationOrNetworkId should be defined.");
            }

            CheckIsAdminOrOperator(task.UserName, "Only administrators and operators can physically delete companies.");

            var organizationOrNetwork = DALs.PatternOrganizationLink.TryGetOrganizationOrNetwork(task.CompanyId.Value);

            // A lookup miss is allowed only when the task's current stage sits at or after "Delete
            // Organization" in the stage list. For example, with that stage at index 4, a task at
            // index 5 passes. A task at index 2 throws, and so does a stage missing from the list,
            // since IndexOf gives -1. If the list lacks "Delete Organization" altogether, every
            // miss throws.
            if(organizationOrNetwork is null)
            {
                // если организация и сеть не найдены, выполним проверку уже выполнены ли все нужные для памяти шаги
                // удалим уже конечно же нельзя

                var stageNames = PhysicalDeleteCompany.GetStageNames();                
                var organizationStageIndex = stageNames.IndexOf("Delete Organization");
                if(organizationStageIndex < 0 || stageNames.IndexOf(task.Stage) < organizationStageIndex)
                {
                    throw new InvalidOperationException($"No organization or network was found by id {task.OrganizationOrNetworkId}");
                }
            }
            else
            {
                if(task.OrganizationOrNetworkId.HasValue)
                {
                    // The found record must be the one the task was created for.
                    if(organizationOrNetwork.Id != task.OrganizationOrNetworkId)
                    {
                        throw new InvalidOperationException($"OrganizationOrNetworkId {task.OrganizationOrNetworkId} in task {task.Id} differs from {organizationOrNetwork.Id}.");
                    }

                    // Resolves the company back from the organization id. A mismatch means the
                    // company id and the organization id stored in the task point at different
                    // companies.
                    var companyIdByOrgOrNet = DALs.Company.GetIdByOrganizationOrNetworkId(task.OrganizationOrNetworkId.Value);

                    if (task.CompanyId != companyIdByOrgOrNet)
                    {
                        throw new InvalidOperationException(
                            $"CompanyId ({task.CompanyId}) in the task {task.Id} differs from companyId={companyIdByOrgOrNet} obtained by orgOrNetId={task.OrganizationOrNetworkId}."
                        );
                    }
                }

                // Names are compared exactly, so a rename after the task was queued makes this
                // check throw.
                if(task.CompanyName != organizationOrNetwork.Name)
                {
                    throw new InvalidOperationException(
                        $"CompanyName '{task.CompanyName}' in the task {task.Id} differs from name in {organizationOrNetwork} obtained from cache."
                    );
                }
            }            
        }
    }
}
