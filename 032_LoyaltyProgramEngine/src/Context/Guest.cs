/*
 * Models a guest with identity, referrer, personal data, visit and registration dates, and
 * categories indexed by id for direct lookup. GuestCategory is an immutable id-name pair, and both
 * types render as "Name [Id]".
 */
namespace LoyaltyProgramEngine.Context
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using jalneLio.Common.Enums;

	public class Guest
	{
		public Guest(Guid id, Guid? referrerId, string name, string lastName, Sex sex, DateTime? birthday, DateTime? lastVisitDate, IList<GuestCategory> categories, DateTime? registeredDate, DateTime? firstOrderDate, SourceOfChange registrationSource)
		{
			this.Id = id;
			this.ReferrerId = referrerId;
			this.Name = name;
			this.LastName = lastName;
			this.Sex = sex;
			this.Birthday = birthday;
			this.LastVisitDate = lastVisitDate;
			// ToDictionary keys the categories by Id, so two categories sharing an Id throw
			// ArgumentException and a null list throws ArgumentNullException; the input list
			// itself is not kept.
			this.Categories = categories.ToDictionary(x => x.Id);
			RegisteredDate = registeredDate;
			FirstOrderDate = firstOrderDate;
			RegistrationSource = registrationSource;
		}

		public Guid Id
		{
			get; set;
		}

		public Guid? ReferrerId
		{
			get;
		}

		public string Name
		{
			get; set;
		}

		public string LastName
		{
			get; set;
		}

		public Sex Sex
		{
			get; set;
		}

		public DateTime? Birthday
		{
			get; set;
		}

		public DateTime? LastVisitDate
		{
			get; set;
		}

		public DateTime? RegisteredDate
		{
			get; set;
		}

		public DateTime? FirstOrderDate
		{
			get; set;
		}

		public SourceOfChange RegistrationSource
		{
			get; set;
		}

		public Dictionary<Guid, GuestCategory> Categories
		{
			get; set;
		}

		public override string ToString()
		{
			return $"{this.Name} [{this.Id}]";
		}
	}

	public class GuestCategory
	{
		public Guid Id
		{
			get; private set;
		}

		public string Name
		{
			get; private set;
		}

		public GuestCategory(Guid id, string name)
		{
			this.Id = id;
			this.Name = name;
		}

		public override string ToString()
		{
			// A category named "Gold" renders as "Gold [<its Guid>]", the same shape that Guest
			// uses.
			return $"{this.Name} [{this.Id}]";
		}
	}
}
