/*
 * Records a metric occurrence for a company and optionally an organization, with a type, decimal
 * value, happening time, a context string or null, and a source key. Both constructors are
 * protected, so outside subclasses instances come from the two static factories. Each construction
 * stamps WhenCreated from SystemTime.Now, separate from WhenHappened.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.MetricEvent
{
	public class MetricEvent : BaseRevisionEntity, IEvreRiaCompanyEntity
	{
		protected MetricEvent()
		{
		}

		protected MetricEvent(
			Company company,
			Organization organization,
			MetricEventType eventType,
			decimal value,
			DateTimeOffset whenHappened,
			string context,
			string sourceKey)
		{
			Company = company;
			Organization = organization;
			EventType = eventType;
			Value = value;
			WhenHappened = whenHappened;
			Context = context;
			SourceKey = sourceKey;
			WhenCreated = SystemTime.Now;
		}

		public virtual DateTimeOffset WhenHappened { get; protected set; }

		public virtual DateTime WhenCreated { get; protected set; }

		public virtual decimal Value { get; protected set; }

		public virtual Organization Organization { get; protected set; }

		public virtual Company Company { get; protected set; }

		public virtual MetricEventType EventType { get; protected set; }

		public virtual string Context { get; protected set; }

		public virtual string SourceKey { get; protected set; }

		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		public virtual short CompanyId => Company.Id;

		/// <summary>
		/// Builds a GuestVisit event worth 1 from a closed order. Company and organization come
		/// from the order, and the time from the transaction's CreatedOn. The context is the
		/// guest's LoginEntryId wrapped in GuestVisitContext and serialized, and the source key is
		/// the order Id. The order must carry a SpecificLoginInfo.
		/// </summary>
		public static MetricEvent CreateGuestVisitMetricEvent(CloseOrderTransaction closeOrderTransaction)
		{
			return new MetricEvent(
				closeOrderTransaction.Order.Organization.Company,
				closeOrderTransaction.Order.Organization,
				MetricEventType.GuestVisit,
				value: 1,
				whenHappened: closeOrderTransaction.CreatedOn,
				context: new GuestVisitContext(closeOrderTransaction.Order.SpecificLoginInfo.LoginEntryId).ToJson(),
				sourceKey: closeOrderTransaction.Order.Id.ToString());
		}

		/// <summary>
		/// Company-wide event, with no organization and no context.
		/// </summary>
		public static MetricEvent CreateActiveGuestsAmountMetricEvent(
			Company company,
			decimal activeGuestsAmount,
			DateTimeOffset whenHappened,
			string sourceKey)
		{
			return new MetricEvent(
				company,
				organization: null,
				MetricEventType.ActiveGuestsAmount,
				value: activeGuestsAmount,
				whenHappened,
				context: null,
				sourceKey);
		}
	}

	[DataContract]
	public class GuestVisitContext
	{
		public GuestVisitContext(System.Guid guestId)
		{
			GuestId = guestId;
		}

		/// <summary>
		/// Serialized under the lower-case name guestId.
		/// </summary>
		[DataMember(Name = "guestId")]
		public System.Guid GuestId { get; set; }
	}
}
