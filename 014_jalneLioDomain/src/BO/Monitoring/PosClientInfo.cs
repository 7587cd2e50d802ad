/*
 * Per-terminal client record for a POS, keyed by an int Id and linked to a company through
 * CompanyId. The constructor sets the identity fields (terminal, POS, company, creation time) once
 * and then calls Update for everything else, so creation and later refreshes run the same
 * assignments. Update overwrites the changeable fields from its arguments and returns the same
 * instance, which allows chained calls.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosClientInfo : BaseGenericEntity<int>, ICompanyIdLinkedEntity
	{
		protected PosClientInfo()
		{ }

		public PosClientInfo(string terminalId, Guid posId, short companyId, ClientProtocol clientProtocol, PosClientType clientType, DateTimeOffset createdOn,
			DateTimeOffset lastUpdate, int updatesCount, string machineName, string rmsVersion, string address, string details,
			string terminalGroupId)
		{
			// Details and TerminalGroupId in Update use a null-conditional before Cut, but this
			// call does not, so the terminal id is passed to Cut even when it is null.
			TerminalId = terminalId.Cut(255);
			PosId = posId;
			CompanyId = companyId;
			CreatedOn = createdOn;
			Update(clientProtocol, clientType, lastUpdate, updatesCount, machineName, rmsVersion, address, details, terminalGroupId);
		}

		public virtual short CompanyId { get; protected set; }
		public virtual string TerminalId { get; protected set; }
		public virtual string TerminalGroupId { get; protected set; }
		public virtual Guid PosId { get; protected set; }
		public virtual ClientProtocol ClientProtocol { get; protected set; }
		public virtual PosClientType PosClientType { get; protected set; }
		public virtual string MachineName { get; protected set; }
		public virtual string RmsVersion { get; protected set; }
		public virtual string Address { get; protected set; }
		public virtual string Details { get; protected set; }

		public virtual DateTimeOffset CreatedOn { get; protected set; }
		public virtual DateTimeOffset LastUpdate { get; protected set; }
		public virtual int UpdatesCount { get; protected set; }

		/// <summary>
		/// UpdatesCount is stored as given and is not incremented here, so the caller supplies the
		/// running count.
		/// </summary>
		public virtual PosClientInfo Update(ClientProtocol clientProtocol, PosClientType clientType, DateTimeOffset lastUpdate, int updatesCount, string machineName,
			string rmsVersion, string address, string details, string terminalGroupId)
		{
			ClientProtocol = clientProtocol;
			PosClientType = clientType;
			MachineName = machineName;
			RmsVersion = rmsVersion;
			Address = address;
			// A null value for details stays null; any other value is passed through Cut with a
			// limit of 2000.
			Details = details?.Cut(2000);
			LastUpdate = lastUpdate;
			UpdatesCount = updatesCount;
			TerminalGroupId = terminalGroupId?.Cut(255);

			return this;
		}

		/// <summary>
		/// Overridden with an empty body, so this entity fills in no Id of its own through this
		/// hook.
		/// </summary>
		public override void GenerateIdIfEmpty()
		{
		}
	}
}
