/*
 * Confirmed record of an SMS to a guest, with its text and expiry set once by the constructor.
 * Because it is marked Obsolete, new code that references it gets a compiler warning.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	[Obsolete("Kept for back compatibility")]
	public class SendSmsTransaction : Transaction
	{
		protected SendSmsTransaction()
		{
		}

		public SendSmsTransaction(Guest guest, string smsText, DateTimeOffset smsDieTime, 
			DateTimeOffset createdOn, Guid? terminalGroupId)
			: base(createdOn, terminalGroupId)
		{
			Guest = guest;
			SmsText = smsText;
			SmsDieTime = smsDieTime;
		}

		public virtual string SmsText { get; protected set; }
		public virtual DateTimeOffset SmsDieTime { get; protected set; }
	}
}
