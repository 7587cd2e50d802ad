/*
 * Tracks one POS client terminal. It records what the terminal reported about itself, when it was
 * first seen, how often and when it last updated, and when it last exchanged data. The constructor
 * sets the creation facts and then calls Update for the reported fields, so creation and later
 * updates trim and count the same way.
 */
using System;
using jalneLio.Common;

namespace Quarimex.Pos.Domain.BO {
    public class PosClientInfo : jalneLio.Common.Domain.BO.DB.BaseGenericEntity<int> {
        protected PosClientInfo() {
        }

        public PosClientInfo(
			string terminalId,
	        ClientProtocol clientProtocol,
	        PosClientType posClientType,
	        string machineName,
	        string rmsVersion, 
			string address,
	        string userAgent) 
		{
			// Passed through Cut(255). TerminalId has only a protected setter, so it keeps this
			// value unless a subclass changes it.
			TerminalId = terminalId.Cut(255);
			CreatedOn = SystemTime.NowOffset;
			// Backdated by ExchangePeriodInHours, so a new client starts with its last exchange 24
			// hours before creation.
			LastExchangeDate = SystemTime.NowOffset.AddHours(-ExchangePeriodInHours);
			// The userAgent argument is stored as Details. This call also raises UpdatesCount from
			// 0 to 1.
			Update(clientProtocol, posClientType, machineName, rmsVersion, address, userAgent);
		}

        public const short ExchangePeriodInHours = 24;

        public virtual string TerminalId { get; protected set; }
        public virtual ClientProtocol ClientProtocol { get; protected set; }
        public virtual PosClientType PosClientType { get; protected set; }
        public virtual string MachineName { get; protected set; }
        public virtual string RmsVersion { get; protected set; }
        public virtual string Address { get; protected set; }
        public virtual string Details { get; protected set; }
        public virtual DateTimeOffset CreatedOn { get; protected set; }
        public virtual DateTimeOffset LastUpdate { get; protected set; }
        public virtual DateTimeOffset LastExchangeDate { get; set; }
        public virtual int UpdatesCount { get; protected set; }
        
        public virtual PosClientInfo Update(ClientProtocol clientProtocol, PosClientType posClientType, string machineName, string rmsVersion, string address, string details)
        {
			ClientProtocol = clientProtocol;
	        PosClientType = posClientType;
			MachineName = machineName;
			RmsVersion = rmsVersion;
			Address = address;
	        // A null value stays null. Any other value goes through Cut(2000).
	        Details = details != null ? details.Cut(2000) : null;

			LastUpdate = SystemTime.NowOffset;
			// Counts every call, including the one made by the constructor.
			UpdatesCount++;
	        
			return this;
        }

	    public override void GenerateIdIfEmpty()
	    {
		    // Does nothing because Id will be allocated by NH
	    }
    }
}
