/*
 * Records an email's subject, address and result status.
 */
namespace jalneLio.Common.Domain
{
    public interface IEmailLogger
    {
        void Save(string subject, string email, Loyalty.Common.Notifications.Email.EmailResultStatus status);
    }
}
