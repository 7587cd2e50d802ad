/*
 * Record of one Apple Wallet pass update for a card. It holds the pass type and serial number, the
 * company, organization or network, program, login and card, the HTTP status code, the
 * notification text, a description and the server instance.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Common.Notifications.ExternalLogging
{
    /// <summary>
    /// Информация об обновлении пассбука apple wallet для карты
    /// </summary>
    public sealed class ExternalLogOfAppleWalletNotificationDelivery : IExternalLogEntity
    {
        /// <summary>
        /// Set to the current UTC time through SystemTime when the object is constructed, unless
        /// assigned later.
        /// </summary>
        public DateTimeOffset Created { get; set; } = SystemTime.UtcNowOffset;
        public Guid Id { get; set; }
        public string PassTypeId { get; set; }
        public string SerialNumber { get; set; }
        public short CompanyId { get; set; }
        public Guid OrganizationOrNetworkId { get; set; }
        public Guid ProgramId { get; set; }
        public Guid LoginEntryId { get; set; }
        public Guid MagnetCardId { get; set; }
        public int HttpStatusCode { get; set; }
        public string Notification { get; set; }
        public string Description { get; set; }
        public ServerInstance Site { get; set; }

        /// <summary>
        /// Only assigns Description, giving callers a method form of the property setter.
        /// </summary>
        public void SetDescription(string description)
        {
            Description = description;
        }
    }
}
