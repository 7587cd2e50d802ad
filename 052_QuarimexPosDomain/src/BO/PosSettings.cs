namespace Quarimex.Pos.Domain.BO
{
    using System;

    using global::jalneLio.Common;
    using global::jalneLio.Common.Domain.BO.DB;
    using global::jalneLio.Common.Enums;

    /// <summary>
    /// Represents a <see cref="PosSettings"/> class.
    /// </summary>
    public class PosSettings : BaseEntity
    {
        /// <summary>
        /// Gets or sets the login.
        /// </summary>
        public virtual string Login { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public virtual string Password { get; set; }

        /// <summary>
        /// This host replaces the obsolete BizDomainToSync.
        /// </summary>
        public virtual string MainServerHost { get; set; }
        /// <summary>
        /// DEPRECATED
        /// Gets or sets the domain to sync.
        /// </summary>
        [Obsolete("Use MainServerHost")]
        public virtual string BizDomainToSync { get; set; }

        /// <summary>
        /// Gets or sets the Main Server port to sync.
        /// </summary>
        public virtual int BizPortToSync { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether exchange using HTTP is permitted or not.
        /// </summary>
        public virtual bool IsHttpSyncPermitted { get; set; }


        /// <summary>
        /// Gets or sets a string value indicating protocol which is currently supported for RMQ connection
        /// </summary>
        public virtual string MqProtocol { get; set; }

        /// <summary>
        /// Gets or sets a RMQ hostname
        /// </summary>
        public virtual string MqHost { get; set; }

        /// <summary>
        /// Gets or sets a port value which will be used for RMQ connection
        /// </summary>
        public virtual int? MqPort { get; set; }

        /// <summary>
        /// Gets or sets a value whichd source contains RMQ credentials
        /// </summary>
        public virtual MqCredentialsSource MqCredentialsSource { get; set; }

        /// <summary>
        /// Gets or sets a value indicating login for RMQ configuration
        /// </summary>
        public virtual string MqLogin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating password for RMQ configuration
        /// </summary>
        public virtual string MqPassword { get; set; }

        /// <summary>
        /// Gets or sets the protocol to be used in communication between server and client.
        /// </summary>
        public virtual ClientProtocol ClientProtocol { get; set; }

        /// <summary>
        /// Gets or sets the call connection timeout in seconds.
        /// </summary>
        public virtual int ClientTimeoutInSeconds { get; set; }

        /// <summary>
        /// POS locale.
        /// </summary>
        public virtual string Locale { get; set; }

        /// <summary>
        /// Gets or sets the id of last session that data was confirmed for.
        /// </summary>
        public virtual Guid? LastConfirmedSessionId { get; set; }

        /// <summary>
        /// Gets or sets resync timeout after which synced data is requested once more, unconfirmed data is cleared.
        /// Overrides <see cref="Constants.DefaultResyncIntervalInSeconds"/>
        /// </summary>
        public virtual int ResyncIntervalInSeconds { get; set; }

        /// <summary>
        /// Only the first 20 characters of this key are written by ToString.
        /// </summary>
        public virtual string MainToPosRmqMessagePublicKey { get; set; }

        /// <summary>
        /// pos.domain.PosSettings log string
        /// </summary>
        /// <returns>Log text</returns>
        public override string ToString()
        {
            // Null or empty gives null. A key longer than 20 characters is cut to 20 followed by
            // "...". For example, a 50-character key is written as 20 characters plus "...".
            var serverKeyLogText = string.IsNullOrEmpty(this.MainToPosRmqMessagePublicKey)
                ? null
                : this.MainToPosRmqMessagePublicKey.Length > 20
                    ? this.MainToPosRmqMessagePublicKey.Substring(0, 20) + "..."
                    : this.MainToPosRmqMessagePublicKey;

            // Both passwords go through Util.Mask before they are added to the log text. The
            // logins and hosts are written as they are.
            return "login: " + this.Login + "; password: " + Util.Mask(this.Password) + "; mainServerHost: " +
                   this.MainServerHost
                   + "; mqHost: " + this.MqHost + ", mqLogin: " + this.MqLogin + ", mqPassword: " +
                   Util.Mask(this.MqPassword)
                   + "," 
                   + string.Format(" BizDomainToSync: {0}, BizPortToSync: {1}, IsHttpSyncPermitted: {2} ",
                                   this.BizDomainToSync, this.BizPortToSync, this.IsHttpSyncPermitted)
                   + string.Format("ResyncIntervalInSeconds: {0}, MainToPosRmqMessagePublicKey: {1}",
                                    this.ResyncIntervalInSeconds,
                                    serverKeyLogText);
        }
    }
}
