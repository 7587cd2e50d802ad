namespace Quarimex.Pos.Domain.BO
{
    using System;

    using global::jalneLio.Common;
    using global::jalneLio.Common.Domain.BO.DB;
    using global::jalneLio.Common.Enums;

    /// <summary>
    /// Represents an information about POS client.
    /// </summary>
    public class PosClientInfo : BaseGenericEntity<int>
    {
        /// <summary>
        /// Delay between client exchanges
        /// </summary>
        public const short ExchangePeriodInHours = 24;

        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected PosClientInfo()
        {
        }

        /// <summary>
        /// Creates <see cref="PosClientInfo" /> entry.
        /// </summary>
        /// <param name="terminalId">Terminal ID of POS client (empty string if client machine has not been bound yet).</param>
        /// <param name="clientProtocol">Bidirectional communication protocol of the client.</param>
        /// <param name="posClientType">Type of the POS client.</param>
        /// <param name="machineName">Machine name of POS client.</param>
        /// <param name="rmsVersion">Version of RMS application.</param>
        /// <param name="address">Network address of client for getting a call.</param>
        /// <param name="userAgent">UserAgent of POS client.</param>
        public PosClientInfo(string terminalId, ClientProtocol clientProtocol,
            PosClientType posClientType, string machineName, string rmsVersion,
            string address, string userAgent)
        {
            // The terminal id is cut to 255 characters and has only a protected setter, so it is
            // fixed once the entry is created.
            this.TerminalId = terminalId.Cut(255);

            // LastExchangeDate starts ExchangePeriodInHours (24) hours in the past. A new client
            // therefore looks as if an exchange is already due. For example, if it is created at
            // 10:00, LastExchangeDate is 10:00 the day before.
            this.CreatedOn = SystemTime.NowOffset;
            this.LastExchangeDate = SystemTime.NowOffset.AddHours(-ExchangePeriodInHours);
            // Update is called here as well, so LastUpdate is set and UpdatesCount is 1 right
            // after construction.
            this.Update(clientProtocol, posClientType, machineName, rmsVersion, address, userAgent);
        }

        /// <summary>
        /// Gets or sets a value indicating terminal ID of POS client. This value is non-modifiable.
        /// </summary>
        public virtual string TerminalId { get; protected set; }

        /// <summary>
        /// A value indicating terminal group ID of POS client. Transition to string is a feature of client's program.
        /// This value is modifiable.
        /// </summary>
        public virtual string TerminalGroupId { get; set; }

        /// <summary>
        /// Gets or sets any indication of client protocol.
        /// </summary>
        public virtual ClientProtocol ClientProtocol { get; protected set; }

        /// <summary>
        /// Gets or sets the type of the POS client.
        /// </summary>
        public virtual PosClientType PosClientType { get; protected set; }

        /// <summary>
        /// Gets or sets the machine name of POS client.
        /// </summary>
        public virtual string MachineName { get; protected set; }

        /// <summary>
        /// Gets or sets the rms application version on POS client. If value is <see langword="null"/> then it means
        /// that client is not an rms application (eg simple WEB browser).
        /// </summary>
        public virtual string RmsVersion { get; protected set; }

        /// <summary>
        /// Gets or sets the network address of POS client for getting inbound calls.
        /// </summary>
        public virtual string Address { get; protected set; }

        /// <summary>
        /// Gets or sets the details of the POS client.
        /// </summary>
        public virtual string Details { get; protected set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        public virtual DateTimeOffset CreatedOn { get; protected set; }

        /// <summary>
        /// Gets or sets the last update date.
        /// </summary>
        public virtual DateTimeOffset LastUpdate { get; protected set; }

        /// <summary>
        ///  Gets or sets the last date and time when was a successful exchange with POS client was made. 
        /// </summary>
        public virtual DateTimeOffset LastExchangeDate { get; set; }

        /// <summary>
        /// Gets or sets the amount of time that information about this POS client was updated.
        /// </summary>
        public virtual int UpdatesCount { get; protected set; }

        /// <summary>
        /// Updates the POS client information.
        /// </summary>
        /// <param name="clientProtocol">Bidirectional communication protocol of the client.</param>
        /// <param name="posClientType">Type of the POS client.</param>
        /// <param name="machineName">Machine name of POS client.</param>
        /// <param name="rmsVersion">Version of RMS application.</param>
        /// <param name="address">Network address of client for getting a call.</param>
        /// <param name="details">Details of POS client like user agent in WEB browser</param>
        /// <returns>Instance of POS client information.</returns>
        public virtual PosClientInfo Update(ClientProtocol clientProtocol, PosClientType posClientType,
            string machineName, string rmsVersion, string address, string details)
        {
            this.ClientProtocol = clientProtocol;
            this.PosClientType = posClientType;
            this.MachineName = machineName;
            this.RmsVersion = rmsVersion;
            this.Address = address;
            // Details is cut to 2000 characters. A null value stays null, so the extension is
            // never called on a null string.
            this.Details = details == null ? null : details.Cut(2000);

            this.UpdateSystemFields();

            return this;
        }

        /// <summary>
        /// Updates terminal ID of POS client.
        /// </summary>
        /// <param name="terminalGroupId">New terminal group ID of the POS client.</param>
        /// <returns>Instance of POS client information.</returns>
        public virtual PosClientInfo UpdateTerminalGroupId(string terminalGroupId)
        {
            this.TerminalGroupId = terminalGroupId;
            this.UpdateSystemFields();

            return this;
        }

        /// <summary>
        /// Every public change goes through this method. UpdatesCount therefore counts all changes,
        /// including the initial one made in the constructor.
        /// </summary>
        private void UpdateSystemFields()
        {
            this.LastUpdate = SystemTime.NowOffset;
            this.UpdatesCount++;
        }

        /// <summary>
        /// Should ignore because Id is not null in constructor
        /// </summary>
        public override void GenerateIdIfEmpty()
        {
        }
    }
}
