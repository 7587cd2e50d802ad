/*
 * Confirmed SMS to a guest. SendSmsTransactionUnconfirmed.GetConfirmed builds it and copies the
 * text and times.
 */
using System;

namespace Quarimex.Pos.Domain.BO.Transaction
{
	/// <summary>
	/// Транзакция отправки SMS на мобильный номер.
	/// </summary>
	public class SendSmsTransaction : Transaction
	{
		protected SendSmsTransaction() { }

		public SendSmsTransaction(Guest guest, string smsText, DateTimeOffset smsDieTime, DateTimeOffset createdOn)
			: base(createdOn)
		{
			Guest = guest;
			SmsText = smsText;
			SmsDieTime = smsDieTime;
		}

		/// <summary>
		/// Text and die time can be set only here or in subclasses.
		/// </summary>
		public virtual string SmsText
		{
			get;
			protected set;
		}

		public virtual DateTimeOffset SmsDieTime
		{
			get;
			protected set;
		}
	}
}
