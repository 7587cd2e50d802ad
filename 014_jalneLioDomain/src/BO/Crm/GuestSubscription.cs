/*
 * Links one guest login to one MessagesSubscription and keeps per-guest delivery state: a message
 * counter, last message date, an exclusion flag and failed attempts. Both references are required
 * by the public constructor and by the protected setters, and WhenSubscribed is stamped from
 * SystemTime.Now at creation.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.Properties;

using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Crm
{
	public class GuestSubscription : BaseRevisionEntity, ICompanyExportEntity, IPhysicallyRemovable
	{
		private JalneLioPrivateLoginInfo privateLoginInfo;

		private MessagesSubscription subscription;

		/// <summary>
		/// Leaves both references null; only the public constructor and the setters enforce
		/// non-null.
		/// </summary>
		protected GuestSubscription() {}
	
		public GuestSubscription(JalneLioPrivateLoginInfo privateLoginInfo, MessagesSubscription subscription)
		{
			if (privateLoginInfo == null)
				throw new ArgumentNullException("privateLoginInfo");
			this.privateLoginInfo = privateLoginInfo;

			if (subscription == null)
				throw new ArgumentNullException("subscription");
			this.subscription = subscription;

			WhenSubscribed = SystemTime.Now;
		}

		public virtual JalneLioPrivateLoginInfo PrivateLoginInfo
		{
			get { return privateLoginInfo; }
			protected set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				privateLoginInfo = value;
			}
		}

		public virtual MessagesSubscription Subscription
		{
			get { return subscription; }
			protected set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				subscription = value;
			}
		}
		
		public virtual int MessagesCounter{ get; set; }
		public virtual DateTime? LastMessageDate{ get; set; }
		public virtual bool IsExcluded{ get; set; }
		public virtual int FailedAttempts{ get; set; }

		public virtual DateTime WhenSubscribed { get; protected set; }

		public override string ToString()
		{
			// Reads Email through the field directly, so it needs privateLoginInfo to be set.
			return string.Format("Guest:{0}, {1}; Subscription:{2}", privateLoginInfo, privateLoginInfo.Email, Subscription);
		}

		/// <summary>
		/// Returns a delegate that reads PrivateLoginInfo.Company each time it is invoked, not a
		/// value captured now.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Func<Company> GetCompanyFunc => () => PrivateLoginInfo.Company;
	}
}
