/*
 * Base for revisioned login records that hold a user name and a password hash, with no hashing of
 * its own. Subclasses pass both values through the protected constructor, which checks them and
 * trims the name.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	public abstract class AbstractLoginEntry : BaseRevisionEntity, IRevisionEntity, ICompanyExportEntity
	{
		private string userName;
		private string passwordHash;

		protected AbstractLoginEntry()
		{
		}

		/// <summary>
		/// An empty user name is rejected the same way as a null one, both with
		/// ArgumentNullException, while an empty hash is accepted. Only the name is trimmed, so "
		/// bob " is stored as "bob".
		/// </summary>
		protected AbstractLoginEntry(string userName, string passwordHash)
		{
			if (string.IsNullOrEmpty(userName))
			{
				throw new ArgumentNullException(nameof(userName));
			}

			if (passwordHash == null)
			{
				throw new ArgumentNullException(nameof(passwordHash));
			}

			this.userName = userName.Trim();
			this.passwordHash = passwordHash;
		}

		public virtual string UserName
		{
			get => this.userName;
			set => this.userName = value ?? throw new ArgumentNullException(nameof(value));
		}

		public virtual string PasswordHash
		{
			get => this.passwordHash;
			// The protected setter rejects null.
			protected set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				this.passwordHash = value;
			}
		}

		public virtual void SetPasswordHash(string newPasswordHash)
		{
			this.passwordHash = newPasswordHash;
		}
	}
}
