/*
 * Envelope types for requests sent from a POS to the server: login info, method type, contract
 * version, POS id and timing data, with an optional string or binary body. PosToServerRequest also
 * turns its timing data into a TimeoutTracker; an absolute deadline takes precedence over a
 * relative timeout, which is reduced by the time since creation.
 * PosToServerRequestWithIncludedBody adds a string body to that envelope.
 * PosToServerSyncDataHttpRequest is a separate flat contract with raw login and password fields
 * and a byte-array body.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Versioning;
using jalneLio.Common;
using jalneLio.Common.Exceptions;

namespace Quarimex.Server.Contracts
{
    [DataContract]
    public class PosToServerRequest
    {
        /// <summary>
        /// Ten-minute fallback that CreateTimeoutTracker uses when neither ResponseValidTill nor
        /// ResponseTimeout is set.
        /// </summary>
        private static readonly TimeSpan DefaultPosResponseTimeout = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Code outside the class must use the public constructor; this private one leaves every
        /// member at its default.
        /// </summary>
        private PosToServerRequest() { }

        public PosToServerRequest(string login, string password, MethodType type, GlobalContractsVersion version, Guid posId,
            DateTimeOffset? responseValidTill)
        {
            // RestaurateurLoginInfo throws ArgumentNullException when login or password is null,
            // so a request cannot be built without both.
            LoginInfo = new RestaurateurLoginInfo(login, password);
            Type = type;
            Version = version;
            // The POS id is stored as text in the D format (32 hex digits with hyphens), which is
            // the exact format PosServerId parses back.
            PosId = posId.ToString("D");
            ResponseValidTill = responseValidTill;
        }

        /// <summary>
        /// When present, CreateTimeoutTracker subtracts the time elapsed since this moment from the
        /// relative timeout.
        /// </summary>
        [DataMember(Name = "utcCreateTime")]
        public DateTimeOffset? UtcCreateTime { get; protected set; }

        [DataMember(Name = "loginInfo")]
        public RestaurateurLoginInfo LoginInfo { get; protected set; }

        [DataMember(Name = "type")]
        public MethodType Type { get; set; }

        [DataMember(Name = "version")]
        [DefaultValue(GlobalContractsVersion.Version1)]
        public GlobalContractsVersion Version { get; protected set; }

        /// <summary>
        /// This member is private and optional on the wire; PosServerId exposes it as a nullable
        /// Guid.
        /// </summary>
        [DataMember(Name = "posId", IsRequired = false)]
        private string PosId { get; set; }

        /// <summary>
        /// Relative timeout, used only when ResponseValidTill is null; when it is also null,
        /// DefaultPosResponseTimeout applies.
        /// </summary>
        [DataMember(Name = "responseTimeout")]
        public TimeSpan? ResponseTimeout { get; protected set; }

        /// <summary>
        /// Absolute deadline; when it is set, CreateTimeoutTracker ignores ResponseTimeout and
        /// UtcCreateTime.
        /// </summary>
        [DataMember(Name = "responseValidTill")]
        public DateTimeOffset? ResponseValidTill { get; protected set; }

        /// <summary>
        /// An ID which is used to trace server-pos communication
        /// </summary>
        public string CorrelationId { get; set; }

        /// <summary>
        /// Like CorrelationId, this has no DataMember attribute, so the data-contract serializer
        /// leaves it out.
        /// </summary>
        public Guid OrganizationId { get; set; }

        public Guid? PosServerId
        {
            get
            {
                // A null or empty PosId yields null. Any other value must be exactly in D format,
                // otherwise ParseExact throws FormatException.
                if (!String.IsNullOrEmpty(PosId))
                    return Guid.ParseExact(PosId, "D");

                return null;
            }
        }

        /// <summary>
        /// Computes the remaining time budget, reduces it by decreaseSeconds and wraps it in a
        /// TimeoutTracker. Throws TimeoutTrackerException when the budget is negative.
        /// </summary>
        public TimeoutTracker CreateTimeoutTracker(int decreaseSeconds)
        {
            /* 
             * We need to distinguish 2 cases:
             * 1) Timeout paramater may exist
             * 2) Valid till parameter exists
             */

            TimeSpan timeout;
            if (ResponseValidTill != null)
            {
                // Deadline case: if SystemTime.NowOffset is 30 seconds before ResponseValidTill
                // and decreaseSeconds is 5, the timeout is 25 seconds.
                timeout = ResponseValidTill.Value - TimeSpan.FromSeconds(decreaseSeconds) - SystemTime.NowOffset;
            }
            else
            {
                // Time elapsed since UtcCreateTime, measured with SystemTime.UtcNow; without a
                // create time nothing is subtracted.
                TimeSpan packageSendDuration = UtcCreateTime != null
                    ? SystemTime.UtcNow - UtcCreateTime.Value
                    : TimeSpan.Zero;

                // Example: with no ResponseTimeout (so 10 minutes), 2 seconds elapsed since
                // creation and decreaseSeconds 3, the timeout is 595 seconds.
                timeout = (ResponseTimeout ?? DefaultPosResponseTimeout) - packageSendDuration - TimeSpan.FromSeconds(decreaseSeconds);
            }

            // A timeout of exactly zero is allowed; only a strictly negative result throws, and
            // the message reports the value in milliseconds.
            if (timeout.Ticks < 0)
                throw new TimeoutTrackerException($"Full timeout can't be less than zero {timeout.TotalMilliseconds} ms");

            return new TimeoutTracker(timeout);
        }
    }

    [DataContract]
    public sealed class PosToServerRequestWithIncludedBody : PosToServerRequest
    {
        /// <summary>
        /// Same envelope as the base, with the body text stored alongside it; the base constructor
        /// still rejects a null login or password.
        /// </summary>
        public PosToServerRequestWithIncludedBody(string login, string password, MethodType type, string body,
            GlobalContractsVersion version, Guid posId, DateTimeOffset? responseValidTill)
            : base(login, password, type, version, posId, responseValidTill)
        {
            Body = body;
        }

        [DataMember(Name = "body")]
        public string Body { get; protected set; }
    }

    /// <summary>
    /// Unlike PosToServerRequest, this contract keeps login, password and a Guid PosId as plain
    /// settable members with no null checks, and it carries a binary body.
    /// </summary>
    [DataContract]
    public sealed class PosToServerSyncDataHttpRequest
    {
        /// <summary>
        /// Логин ресторатора
        /// </summary>
        [DataMember(Name = "login")]
        public string Login { get; set; }
        /// <summary>
        /// Пароль ресторатора
        /// </summary>
        [DataMember(Name = "password")]
        public string Password { get; set; }
        /// <summary>
        /// Версия синхронизации (соотв Quarimex.Server.Contracts.Versioning.GlobalContractsVersion)
        /// </summary>
        [DataMember(Name = "version")]
        public GlobalContractsVersion Version { get; set; }
        /// <summary>
        /// ID станции в базе
        /// </summary>
        [DataMember(Name = "posId")]
        public Guid PosId { get; set; }
        /// <summary>
        /// Максимальное время жизни запроса
        /// </summary>
        [DataMember(Name = "responseValidTill")]
        public DateTimeOffset? ResponseValidTill { get; set; }
        /// <summary>
        /// Полезная нагрузка (бинарная)
        /// </summary>
        [DataMember(Name = "body")]
        public byte[] Body { get; set; }
    }
}
