/*
 * Holds a program's id, name and notification settings, and answers whether the program is active
 * on a given date. A program is active only when its active flag is set and the date falls in the
 * service period that starts on the date of serviceFrom and ends at serviceTo, which may be null.
 * Two instances are equal when their ids match, and the hash code follows the same rule.
 */
using Brarovo.Framework.Common.Helpers;
using LoyaltyProgramEngine.Context;

using System;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// Информация о рекламной программе.
	/// </summary>
	public sealed class ProgramInfo
	{
		private readonly bool isActive;
		private readonly DateTime serviceFrom;
		private readonly DateTime? serviceTo;

		public Guid Id { get; }
		public string Name { get; }
		public NotificationSettings NotificationSettings { get; }

		public ProgramInfo(Guid id, string name,
		                   bool isActive,
		                   NotificationSettings notificationSettings,
		                   DateTime serviceFrom, DateTime? serviceTo)
		{
			Id = id;
			Name = name;
			this.isActive = isActive;
			this.NotificationSettings = notificationSettings;
			this.serviceFrom = serviceFrom;
			this.serviceTo = serviceTo;
		}

		/// <summary>
		/// Активна ли программа на указанную дату.
		/// </summary>
		/// <param name="date">Указанная дата.</param>
		/// <returns>True, если да.</returns>
		public bool IsActiveForDate(DateTime date)
		{
			// The time part of serviceFrom is dropped, so a program is in period from the start of
			// its first day.
			return
				isActive &&
				(date.IsDateInPeriod(serviceFrom.Date, serviceTo));
		}

		private bool Equals(ProgramInfo other)
		{
			return Id.Equals(other.Id);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;
			var other = obj as ProgramInfo;
			// Compares ids only, so name, flags and service period do not affect equality.
			return other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

	}
}
