/*
 * Three flags choose user, admin or custom recipients, and CustomEmail supplies the custom
 * address.
 */
namespace jalneLio.Service.Contracts.Data.Interfaces {
	public interface IEmailRecipients {
		bool SendToUserEmail {
			get; set;
		}
		bool SendToAdminEmail {
			get; set;
		}
		bool SendToCustomEmail {
			get; set;
		}
		string CustomEmail {
			get; set;
		}
	}
}
