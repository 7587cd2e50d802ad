/*
 * An in-memory SMS request that checks its reason, destination and text, then fixes a lifetime of
 * at least ten minutes and computes the absolute DieTime from it. ScheduleTime and Sender can
 * still be set after construction.
 */
using System;
using Loyalty.Common.Notifications;
using jalneLio.Common;

namespace jalneLio.Domain.BO.Sms
{
	public class SmsRequest
	{
		public static readonly TimeSpan MinSmsLifeTime = TimeSpan.FromMinutes(10);

		public Notifications.SendReason Reason { get; }

		public string Destination { get; }

		public string Text { get; }

		public DateTime DieTime { get; }

		public TimeSpan LifeTime { get; }

		public DateTime? ScheduleTime { get; set; }

		public string Sender { get; set; }

		/// <summary>
		/// Turns an absolute deadline into the time that remains. A deadline in the past gives a
		/// negative span, which the floor in the other constructor raises to ten minutes.
		/// </summary>
		public SmsRequest(Notifications.SendReason reason, string destination, string message, DateTime dieTime) : this(reason, destination, message, dieTime - SystemTime.Now)
		{
		}

		public SmsRequest(Notifications.SendReason reason, string destination, string message, TimeSpan lifePeriod)
		{
			if(reason == Notifications.SendReason.Unknown)
			{
				throw new ArgumentNullException(nameof(reason));
			}
			if(string.IsNullOrWhiteSpace(destination))
			{
				throw new ArgumentNullException(nameof(destination));
			}
			if(string.IsNullOrWhiteSpace(message))
			{
				throw new ArgumentNullException(nameof(message));
			}

			Reason = reason;
			Destination = destination;
			Text = message;

			// For example, a 3-minute period becomes 10 minutes and a 30-minute period stays 30.
			// DieTime is then recomputed from the current time, so it can differ slightly from a
			// dieTime passed to the first constructor.
			LifeTime = lifePeriod < MinSmsLifeTime ? MinSmsLifeTime : lifePeriod;
			DieTime = SystemTime.Now + LifeTime;
		}
	}
}
