/*
 * Models an order tied to an organization and its company, holding full and discounted sums,
 * number, open and close times, an optional guest login and close-time details. The constructor
 * takes Company and both ids from the organization, so the references and ids come from one
 * source. UpdateCore merges another order's core values into this one and reports whether anything
 * changed, while UpdateCloseOrderInfo overwrites the close-related fields in a single call.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.JalneLioOperations
{
	public class JalneLioOrder : BaseRevisionEntity, IOrganizationLinkedEntity, ICanBeArchivedEntity
	{
		protected JalneLioOrder()
		{
		}


		/// <summary>
		/// Organization, OpenTime and CloseTime are assigned before organization.Id is read, so a
		/// null organization throws partway through construction.
		/// </summary>
		public JalneLioOrder([NotNull] Organization organization, int number, decimal fullSum, decimal sumAfterDiscount, DateTimeOffset openTime, DateTimeOffset closeTime,
			SpecificLoginInfo specificLoginInfo = null, bool? isDelivery = null)
		{
			OpenTime = openTime;
			CloseTime = closeTime;
			Organization = organization;
			OrganizationId = organization.Id;
			Company = organization.Company;
			CompanyId = organization.CompanyId;
			Number = number;
			FullSum = fullSum;
			SumAfterDiscount = sumAfterDiscount;
			SpecificLoginInfo = specificLoginInfo;
			IsDelivery = isDelivery;
		}

		public virtual decimal SumAfterDiscount { get; protected set; }
		public virtual decimal FullSum { get; protected set; }

		public virtual decimal? CloseOrderSum { get; protected set; }

		public virtual Organization Organization { get; protected set; }

		public virtual Guid OrganizationId { get; protected set; }

		public virtual Company Company { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		public virtual bool? IsDelivery { get; set; }

		public virtual SpecificLoginInfo SpecificLoginInfo { get; protected set; }

		/// <summary>
		/// Derived from the reference, so it is null whenever SpecificLoginInfo is null.
		/// </summary>
		public virtual Guid? SpecificLoginInfoId => SpecificLoginInfo?.Id;

		public virtual int Number { get; protected set; }

		public virtual DateTimeOffset OpenTime { get; protected set; }

		public virtual DateTimeOffset CloseTime { get; protected set; }

		public virtual AffectedCounters AffectedCounters { get; protected set; }

		public virtual Guid? TerminalGroupId { get; set; }

		public virtual void UpdateGuest(SpecificLoginInfo sli)
		{
			SpecificLoginInfo = sli;
		}

		public virtual void UpdateAffectedCounters(AffectedCounters value)
		{
			AffectedCounters = value;
		}

		/// <summary>
		/// Copies FullSum, SumAfterDiscount, Number, CloseTime and the guest from source, returning
		/// true if at least one differed; OpenTime, CloseOrderSum, AffectedCounters and
		/// TerminalGroupId are not touched.
		/// </summary>
		public virtual bool UpdateCore(JalneLioOrder source)
		{
			var result = false;

			if (FullSum != source.FullSum)
			{
				FullSum = source.FullSum;
				result = true;
			}

			if (SumAfterDiscount != source.SumAfterDiscount)
			{
				SumAfterDiscount = source.SumAfterDiscount;
				result = true;
			}

			if (Number != source.Number)
			{
				Number = source.Number;
				result = true;
			}

			if (CloseTime != source.CloseTime)
			{
				CloseTime = source.CloseTime;
				result = true;
			}

			// With no guest here, the two count as equal only when source has none either;
			// otherwise Equals decides, so null against a set guest triggers an update.
			if (!(SpecificLoginInfo?.Equals(source.SpecificLoginInfo) ?? source.SpecificLoginInfo == null))
			{
				UpdateGuest(source.SpecificLoginInfo);
				result = true;
			}

			return result;
		}

		public virtual void UpdateCloseOrderInfo(decimal closeOrderSum, DateTimeOffset closeTime, AffectedCounters affectedCounters, SpecificLoginInfo specificLoginInfo,
			Guid? terminalGroupId)
		{
			CloseOrderSum = closeOrderSum;
			CloseTime = closeTime;
			AffectedCounters = affectedCounters;
			SpecificLoginInfo = specificLoginInfo;
			TerminalGroupId = terminalGroupId;
		}
		
		public override string ToString() => $"id='{Id}' org='{Organization.Id}' specificLogin={SpecificLoginInfo}'";
	}
}
