/*
 * POS connection and sync settings: main server login, password and host, message queue endpoint
 * and credentials, client protocol and timeout, locale, resync interval, and the last session the
 * server confirmed.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;


namespace Quarimex.Pos.Domain.BO {
    public class PosSettings : BaseEntity
    {
        public virtual string Login { get; set; }
        public virtual string Password { get; set; }
        public virtual string MainServerHost { get; set; }
        /// <summary>
        /// Still written out by ToString next to its replacement, MainServerHost.
        /// </summary>
        [Obsolete("Use MainServerHost")]
        public virtual string BizDomainToSync { get; set; }
        public virtual int BizPortToSync { get; set; }
        public virtual bool IsHttpSyncPermitted { get; set; }
        public virtual string MqProtocol { get; set; }
        public virtual string MqHost { get; set; }
        public virtual int? MqPort { get; set; }
        public virtual string MqLogin { get; set; }
        public virtual string MqPassword { get; set; }
        public virtual ClientProtocol ClientProtocol { get; set; }
        public virtual int ClientTimeoutInSeconds { get; set; }
        public virtual string Locale { get; set; }

        /// <summary>
        /// Последняя подтвержденная на сервере сессия
        /// </summary>
        public virtual Guid? LastConfirmedSessionId { get; set; }
        public virtual int ResyncIntervalInSeconds { get; set; }        

        public override string ToString()
        {
            // Password and MqPassword go through Util.Mask. Every other field, including the
            // obsolete BizDomainToSync, is written as stored. The separators switch from ";" to
            // "," partway through, and there is none before ResyncIntervalInSeconds.
            return "login: " + Login + "; password: " + Util.Mask(Password) + "; mainServerHost: " + MainServerHost + "; mqHost: " + MqHost 
                + ", mqLogin: " + MqLogin + ", mqPassword: " + Util.Mask(MqPassword) + "," 
                + $" BizDomainToSync: {BizDomainToSync}, BizPortToSync: {BizPortToSync}, IsHttpSyncPermitted: {IsHttpSyncPermitted} ResyncIntervalInSeconds: {ResyncIntervalInSeconds}"; 
        }
    }
}
