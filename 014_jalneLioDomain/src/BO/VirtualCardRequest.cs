/*
 * A pending request for a virtual card. It holds the applicant's personal data, a confirmation
 * code, and counters for SMS, push and code-check attempts. The constructor stamps the creation
 * time from SystemTime.Now, and MigrateToCompany can later switch the company. EqualByUserData
 * compares two requests by the applicant's fields only.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public class VirtualCardRequest : BaseEntity, IMigratableToCompanyEntity
	{
		[UsedImplicitly]
		protected VirtualCardRequest()
		{
		}

		public VirtualCardRequest(string lastName, string firstName, DateTime? birthday, Sex sex, string phone, string email, string confirmationCode, bool shouldReceivePromoActionsInfo, [NotNull] Company company)
		{
			LastName = lastName;
			FirstName = firstName;
			Birthday = birthday;
			Sex = sex;
			Phone = phone;
			Email = email;
			ConfirmationCode = confirmationCode;
			ShouldReceivePromoActionsInfo = shouldReceivePromoActionsInfo;
			Company = company;
			WhenCreated = SystemTime.Now;
		}

		public virtual string LastName { get; [UsedImplicitly] protected set; }

		public virtual string FirstName { get; [UsedImplicitly] protected set; }

		public virtual DateTime? Birthday { get; [UsedImplicitly] protected set; }

		public virtual Sex Sex { get; [UsedImplicitly] protected set; }

		public virtual string Phone { get; [UsedImplicitly] protected set; }

		public virtual string Email { get; [UsedImplicitly] protected set; }

		/// <summary>
		/// Unlike the applicant fields, this setter is public, so the code can be replaced after
		/// creation.
		/// </summary>
		public virtual string ConfirmationCode { get; set; }

		public virtual bool ShouldReceivePromoActionsInfo { get; [UsedImplicitly] protected set; }

		public virtual DateTime WhenCreated { get; [UsedImplicitly] protected set; }

		public virtual DateTime? WhenConfirmed { get; set; }

		public virtual int SentSmsAmount { get; set; }

		public virtual int SentPushCount { get; set; }

		public virtual int CheckCodeAttempts { get; set; }

		public virtual DateTime? WhenLastSmsSent { get; set; }

		public virtual DateTime? WhenLastPushSent { get; set; }

		[NotNull]
		public virtual Company Company { get; [UsedImplicitly] protected set; }

		/// <summary>
		/// Read from Company each time, so migrating the company changes it as well; there is no
		/// stored id to keep in step.
		/// </summary>
		public virtual short CompanyId => Company.Id;


		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
		}

		public override string ToString()
		{
			return string.Format("VirtualCardRequest with Id = {0}", Id);
		}

		public virtual bool EqualByUserData(VirtualCardRequest request)
		{
			if (request == null) {
				return false;
			}
			// Email and LastName treat null and empty as equal, so a null value matches an empty
			// string. The other fields, including FirstName, need exact equality. The confirmation
			// code, company, timestamps and counters are not compared.
			if ((FirstName == request.FirstName)
				&& Phone == request.Phone
				&& Sex == request.Sex
				&& ((string.IsNullOrEmpty(Email) && string.IsNullOrEmpty(request.Email)) || Email == request.Email)
				&& ((string.IsNullOrEmpty(LastName) && string.IsNullOrEmpty(request.LastName)) || LastName == request.LastName)
				&& Birthday == request.Birthday
				&& ShouldReceivePromoActionsInfo == request.ShouldReceivePromoActionsInfo) {
				return true;
			}
			return false;
		}
	}
}
