/*
 * Immutable logging setting for one organization or network id: whether to log everything and
 * whether to write into the common log.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class SqlLoggingMode
    {
        public SqlLoggingMode(
            Guid orgOrNetId,
            bool logEverything,
            bool logInCommonLog)
        {
            OrgOrNetId = orgOrNetId;
            LogEverything = logEverything;
            LogInCommonLog = logInCommonLog;
        }

        /// <summary>
        /// All three members are required, so deserializing data that lacks any of them fails.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid OrgOrNetId { get; private set; }

        [DataMember(IsRequired = true)]
        public bool LogEverything { get; private set; }

        [DataMember(IsRequired = true)]
        public bool LogInCommonLog { get; private set; }
    }
}
