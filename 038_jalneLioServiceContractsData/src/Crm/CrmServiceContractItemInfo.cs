/*
 * Holds one line of a CRM service contract as read-only values: contract and line ids,
 * organization and product ids, product quantity, a status string, and three dates.
 */
using System;

namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmServiceContractItemInfo
    {
        public CrmServiceContractItemInfo(long serviceContractId, long serviceContractLineId, long organizationId, long productId, long productQuantity, string status, DateTime startDate, DateTime? endDate, DateTime dueDate)
        {
            // Only EndDate may be null, while StartDate and DueDate always carry a value.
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

        public long ServiceContractId { get;  }
        public long ServiceContractLineId { get;  }
        public long OrganizationId { get; }
        public long ProductId { get;  }
        public long ProductQuantity { get; }
        public string Status { get; }
        public DateTime StartDate { get; }
        public DateTime DueDate { get; }
        public DateTime? EndDate { get; }
    }
}
