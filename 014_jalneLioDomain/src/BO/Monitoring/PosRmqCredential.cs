/*
 * Connection credential issued to one POS server state, holding a login, a password and a broker
 * endpoint plus a set of lifecycle timestamps. The constructor fixes the identity, generation,
 * login, password and endpoint behind protected setters, stamps WhenCreated from SystemTime.Now
 * and starts ApplicationState at Never. Revocation, application, restore, last use and deletion
 * are recorded later through public setters, and each of those fields starts as null.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosRmqCredential :
		BaseEntity
	{
		protected PosRmqCredential()
		{
		}

		/// <summary>
		/// Generation is stored exactly as given; nothing here compares it with earlier credentials
		/// of the same state.
		/// </summary>
		public PosRmqCredential(
			PosServerState posServerState,
			Guid credentialId,
			int generation,
			string login,
			string password,
			string protocol,
			string host,
			int port,
			DateTime expiresAt)
		{
			this.posServerState = posServerState;
			this.credentialId = credentialId;
			this.generation = generation;
			this.login = login;
			this.password = password;
			this.protocol = protocol;
			this.host = host;
			this.port = port;
			this.expiresAt = expiresAt;
			whenCreated = jalneLio.Common.SystemTime.Now;
			applicationState = RmqCredentialApplicationState.Never;
		}

		private PosServerState posServerState;
		public virtual PosServerState PosServerState { get => posServerState; protected set => posServerState = value; }

		private Guid credentialId;
		public virtual Guid CredentialId { get => credentialId; protected set => credentialId = value; }

		private int generation;
		public virtual int Generation { get => generation; protected set => generation = value; }

		private string login;
		public virtual string Login { get => login; protected set => login = value; }

		private string password;
		public virtual string Password { get => password; protected set => password = value; }

		private string protocol;
		public virtual string Protocol { get => protocol; protected set => protocol = value; }

		private string host;
		public virtual string Host { get => host; protected set => host = value; }

		private int port;
		public virtual int Port { get => port; protected set => port = value; }

		private DateTime whenCreated;
		public virtual DateTime WhenCreated { get => whenCreated; protected set => whenCreated = value; }

		private DateTime expiresAt;
		/// <summary>
		/// Unlike the other values set by the constructor, ExpiresAt has a public setter, so the
		/// expiry can be moved after creation.
		/// </summary>
		public virtual DateTime ExpiresAt { get => expiresAt; set => expiresAt = value; }

		public virtual DateTime? RevokedAt { get; set; }

		public virtual DateTime? AppliedAt { get; set; }

		public virtual DateTime? LastRestoredAt { get; set; }

		/// <summary>
		/// The type is nullable, so null is possible for instances not built through the public
		/// constructor, even though that constructor assigns Never.
		/// </summary>
		private RmqCredentialApplicationState? applicationState;
		public virtual RmqCredentialApplicationState? ApplicationState { get => applicationState; set => applicationState = value; }

		public virtual DateTime? LastUsedAt { get; set; }

		public virtual DateTime? WhenDeleted { get; set; }

		/// <summary>
		/// DeleteReason and WhenDeleted both stay null until they are set.
		/// </summary>
		public virtual RmqCredentialDeleteReason? DeleteReason { get; set; }
	}
}
