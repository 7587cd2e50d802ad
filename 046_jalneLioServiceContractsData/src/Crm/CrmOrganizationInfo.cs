/*
 * Holds an organization's CRM id and name plus three single email addresses, each cut from a
 * possibly multi-address input string.
 */
using System;
using System.Linq;

namespace jalneLio.Service.Contracts.Data.Crm
{
    public class CrmOrganizationInfo
    {
		public CrmOrganizationInfo(string crmId, string name, string email, string primaryEmail, string secondaryEmail)
        {
            CrmId = crmId;
            Name = name;
            Email = GetEmail(email);
            // The secondary email feeds InvoiceEmail and the primary one ChainEmail, so the
            // argument order matters.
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
			// Takes the first non-empty token after splitting on semicolon, comma or space: "
			// ;b@x, c@x" yields "b@x", and a null or all-separator input ends as null.
			string email = emails?.Split(EmailSeparators, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault()?.Trim();
			return !string.IsNullOrEmpty(email) ? email : null;
		}

		#region Private fields

		private static readonly char[] EmailSeparators = {';', ',', ' '};

		#endregion
	}
}
