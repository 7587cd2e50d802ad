/*
 * Holds CRM organization details in which each email property keeps only the first address taken
 * from its source string.
 */
using System;
using System.Linq;

namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmOrganizationInfo
    {
        private static readonly char[] EmailSeparators = new[]{ ';', ',', ' ' };
        public CrmOrganizationInfo(string crmId, string name, string email, string primaryEmail, string secondaryEmail)
        {
            CrmId = crmId;
            Name = name;
            // secondaryEmail becomes InvoiceEmail and primaryEmail becomes ChainEmail.
            Email = GetEmail(email);
            InvoiceEmail = GetEmail(secondaryEmail);
            ChainEmail = GetEmail(primaryEmail);
        }

        public string CrmId { get; }
        public string Name { get; }
        public string Email { get; }
        public string InvoiceEmail { get; }
        public string ChainEmail { get; }

        private static string GetEmail(string emails)
        {
            if (string.IsNullOrEmpty(emails))
            {
                return null;
            }
            // Splitting on semicolons, commas and spaces drops empty parts and keeps the first,
            // trimmed. For example, " ;first,second" gives "first".
            string email = emails.Split(EmailSeparators, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault()?.Trim();
            if (! string.IsNullOrEmpty(email))
            {
                return email;
            }
            return null;
        }
    }
}
