/*
 * Holds a CRM id and the organization's distinct non-empty emails merged into one
 * semicolon-separated string.
 */
using System.Linq;

namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmOrganization
    {
        public CrmOrganization()
        {
        }

        public CrmOrganization(string crmId, string email, string primaryEmail, string secondaryEmail)
        {
            CrmId = crmId;
            // Null and empty values drop out and repeats collapse, keeping first-seen order:
            // ("a@x", "", "a@x") gives "a@x", and three blanks leave Emails null.
            var emails = new[] {email, primaryEmail, secondaryEmail}.Where(e => !string.IsNullOrEmpty(e)).Distinct().ToArray();
            Emails = emails.Any() ? string.Join(";", emails) : null;
        }

        public string CrmId { get; private set; }
		public string Emails { get; set; }
	}
}
