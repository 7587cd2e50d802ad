/*
 * Client connection settings: login, message queue connection, client protocol, timeout, locale
 * and an optional sync endpoint.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "quarimexPosSettings")]
    public class QuarimexPosSettings
    {
        /// <summary>
        /// No Name is given, so Login, Password, MainServerHost, ClientProtocol,
        /// ClientTimeoutInSeconds and Locale serialize under their PascalCase property names, while
        /// the rest use camelCase keys.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Login { get; set; }

        [DataMember(IsRequired = true)]
        public string Password { get; set; }

        [DataMember(IsRequired = false)]
        public string MainServerHost { get; set; }

        [DataMember(Name = "mqProtocol", IsRequired = false)]
        public string MqProtocol { get; set; }

        [DataMember(Name = "mqHost", IsRequired = false)]
        public string MqHost { get; set; }

        /// <summary>
        /// Nullable, unlike BizPortToSync, which reads 0 when absent.
        /// </summary>
        [DataMember(Name = "mqPort", IsRequired = false)]
        public int? MqPort { get; set; }

        [DataMember(Name = "mqLogin", IsRequired = false)]
        public string MqLogin { get; set; }

        [DataMember(Name = "mqPassword", IsRequired = false)]
        public string MqPassword { get; set; }

        [DataMember(IsRequired = true)]
        public ClientProtocol ClientProtocol { get; set; }

        /// <summary>
        /// Timeout in whole seconds.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int ClientTimeoutInSeconds { get; set; }

        [DataMember(IsRequired = true)]
        public string Locale { get; set; }

        /// <summary>
        /// Virtual, so a derived type can supply its own sync values.
        /// </summary>
        [DataMember(Name = "bizDomainToSync", IsRequired = false)]
        public virtual string BizDomainToSync { get; set; }

        [DataMember(Name = "bizPortToSync", IsRequired = false)]
        public virtual int BizPortToSync { get; set; }

        [DataMember(Name = "isHttpSyncPermitted", IsRequired = false)]
        public virtual bool IsHttpSyncPermitted { get; set; }
    }
}
