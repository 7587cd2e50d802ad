using System.Threading;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Organization and CRM id of the request the current thread works on; null when not known.
    /// </summary>
    public static class ThroughOrganizationId
    {
        public static readonly ThreadLocal<string> OrganizationId = new ThreadLocal<string>();

        public static readonly ThreadLocal<string> CrmId = new ThreadLocal<string>();

        public static void SetOrganizationId(string organizationId)
        {
            OrganizationId.Value = organizationId;
        }

        public static void SetCrmId(string crmId)
        {
            CrmId.Value = crmId;
        }

        public static void Reset()
        {
            OrganizationId.Value = null;
            CrmId.Value = null;
        }
    }
}
