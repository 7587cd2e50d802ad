/*
 * Log record of one call to the device-registration controller for iOS Passbook passes. It holds
 * the device, pass serial number, controller method, HTTP status code, description, company and
 * server instance.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.Notifications;

namespace jalneLio.Common.Notifications.ExternalLogging
{
    /// <summary>
    /// Информация о вызвании метода контроллера регистрации устройств для приложений iOS Passbook (/PassKit/)
    /// </summary>
    public class ExternalLogOfPassbookControllerEvent : IExternalLogEntity
    {
        /// <summary>
        /// Set to the current UTC time through SystemTime when the object is created.
        /// </summary>
        public DateTimeOffset Created { get; set; } = SystemTime.UtcNowOffset;
        public Guid Id { get; set; }
        public short CompanyId { get; set; }
        public string DeviceId { get; set; }
        public string SerialNumber { get; set; }
        public ExternalLogPassbookControllerMethod Method { get; set; }
        public int HttpStatusCode { get; set; }
        public string Description { get; set; }
        public ServerInstance Site { get; set; }
    }
}
