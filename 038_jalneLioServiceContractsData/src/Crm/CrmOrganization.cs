using System.Linq;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Crm {
	/// <summary>
	/// CRM organization with all notification addresses merged into one string.
	/// </summary>
	[ProtoContract]
	[DataContract]
	public class CrmOrganization {
		public CrmOrganization() {
		}

		/// <summary>
		/// Example: ("a@x", null, "a@x") gives Emails "a@x", and ("a@x", "b@y", "") gives
		/// "a@x;b@y". If every input is null or empty, the result is null.
		/// </summary>
		public CrmOrganization(string crmId, string email, string primaryEmail, string secondaryEmail) {
			CrmId = crmId;
			// мы должны продублировать письма, которые пришли в разные поля, чтобы на них всегда отправлялась информация о сервисном событии
			var emails = new[] { email, primaryEmail, secondaryEmail }
				.Where(e => !string.IsNullOrEmpty(e))
				.Distinct()
				.ToArray();

			Emails = emails.Any() ? string.Join(";", emails) : null;
		}

		[DataMember]
        [ProtoMember(1)]
		public string CrmId { get; private set; }
        
        [DataMember]
		[ProtoMember(2)]
		public string Emails { get; set; }
	}
}
