/*
 * History row that captures the assembly and contracts versions of a POS server state at the
 * moment the row is created.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosContractsVersionHistory : BaseEntity
	{
		protected PosContractsVersionHistory()
		{ }

		/// <summary>
		/// Copies both versions out of posState at construction, so the row keeps these values
		/// after the state's versions change; posState must not be null. WhenCreated comes from
		/// SystemTime.Now.
		/// </summary>
		public PosContractsVersionHistory(PosServerState posState)
		{
			this.posState = posState;
			assemblyVersion = posState.AssemblyVersion;
			contractsVersion = posState.ContractsVersion;
			whenCreated = SystemTime.Now;
		}

		private PosServerState posState;
		public virtual PosServerState PosServerState { get => posState; protected set => posState = value; }

		private string assemblyVersion;
		public virtual string AssemblyVersion { get => assemblyVersion; protected set => assemblyVersion = value; }

		private DateTime whenCreated;
		public virtual DateTime WhenCreated { get => whenCreated; protected set => whenCreated = value; }

		private int contractsVersion;
		public virtual int ContractsVersion { get => contractsVersion; protected set => contractsVersion = value; }
	}
}
