/*
 * Two plain data shapes: one pairs a network id with a CRM id; the other carries a network's id,
 * name, pattern organization CRM id and member CRM ids.
 */
using System;
using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Network
{
    public class NetworkIdAndCrmId
    {
        public Guid NetworkId { [UsedImplicitly] get; set; }
        public string CrmId { [UsedImplicitly] get; set; }
    }

    public class NetworkInfo
    {
        public Guid Id { [UsedImplicitly] get; set; }

        public string Name { [UsedImplicitly] get; set; }

        public string PatternOrganizationCrmId { [UsedImplicitly] get; set; }

        public string[] OrganizationsCrmId { [UsedImplicitly] get; set; }
    }
}
