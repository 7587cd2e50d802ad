namespace Quarimex.Server.Contracts.Data.Synchronize
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Information about the user's device, which must be demonstrated by the user on the side of the Pos server.
    /// </summary>
    [DataContract(Name = "posClientInfo")]
    public sealed class PosClientInfo
    {
        /// <summary>
        /// Device identification code (not mandatory parameter).
        /// </summary>
        [DataMember(Name = "terminalId")]
        public string TerminalId
        {
            get; 
            set;
        }

        /// <summary>
        /// Device ID 
        /// </summary>
        [DataMember(Name = "posId")]
        public Guid PosId
        {
            get; 
            set;
        }

        /// <summary>
        /// Version of the network protocol used by the client side in interaction with the sales driver.
        /// </summary>
        [DataMember(Name = "clientProtocol")]
        public ClientProtocol ClientProtocol
        {
            get;
            set;
        }

        /// <summary>
        /// Type of the client.
        /// </summary>
        [DataMember(Name = "posClientType")]
        public PosClientType PosClientType
        {
            get;
            set;
        }

        /// <summary>
        /// client name
        /// </summary>
        [DataMember(Name = "machineName")]
        public string MachineName
        {
            get;
            set;
        }

        /// <summary>
        /// Version of the RMS server software that is running on the same system as the sales driver 
        /// </summary>
        [DataMember(Name = "rmsVersion")]
        public string RmsVersion
        {
            get;
            set;
        }

        /// <summary>
        /// IP address of the client side.
        /// </summary>
        [DataMember(Name = "address")]
        public string Address
        {
            get;
            set;
        }

        /// <summary>
        /// Additional details (it can be any data, free format, determined at the discretion  of the loyal system and its integrator,
        /// contained in the User-Agent request header).
        /// </summary>
        [DataMember(Name = "details")]
        public string Details
        {
            get;
            set;
        }

        /// <summary>
        /// connection time 
        /// </summary>
        [DataMember(Name = "createdOn")]
        public DateTimeOffset CreatedOn
        {
            get;
            set;
        }

        /// <summary>
        /// time of the last data synchronization operation on the client (converting by refill or transaction made with the loyal system)
        /// </summary>
        [DataMember(Name = "lastUpdate")]
        public DateTimeOffset LastUpdate
        {
            get;
            set;
        }

        /// <summary>
        /// number of synchronization operations.
        /// </summary>
        [DataMember(Name = "updatesCount")]
        public int UpdatesCount
        {
            get;
            set;
        }
    }
}
