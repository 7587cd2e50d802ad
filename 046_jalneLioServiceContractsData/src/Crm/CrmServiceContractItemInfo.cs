/*
 * Holds one CRM service contract line: long ids for the contract, line, organization and product,
 * a quantity, a raw status string and start, end and due dates.
 */
using System;

namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmServiceContractItemInfo
    {
        public long ServiceContractId { get; private set; }
        public long ServiceContractLineId { get; private set; }
        public long OrganizationId { get; private set; }
        public long ProductId { get; private set; }
        public long ProductQuantity { get; private set; }
        public string Status { get; private set; }
        public DateTime StartDate { get; private set; }
        /// <summary>
        /// Only EndDate may be null, while StartDate and DueDate always carry a value.
        /// </summary>
        public DateTime? EndDate { get; private set; }
        public DateTime DueDate { get; private set; }

        /// <summary>
        /// Every property is set only here, since the setters are private.
        /// </summary>
        public CrmServiceContractItemInfo(long serviceContractId, long serviceContractLineId, long organizationId,
            long productId, long productQuantity, string status, DateTime startDate, DateTime? endDate, DateTime dueDate)
        {
            EndDate = endDate;
            DueDate = dueDate;
            StartDate = startDate;
            Status = status;
            ProductQuantity = productQuantity;
            ProductId = productId;
            OrganizationId = organizationId;
            ServiceContractLineId = serviceContractLineId;
            ServiceContractId = serviceContractId;
        }
    }
}
