/*
 * Requests an SMS with its text and die time for a guest; the POS guest id is required here but
 * stored in the nullable PosGuestId of Transaction.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class SendSmsTransaction : Transaction
	{
		public SendSmsTransaction(Guid id, Guid? mainServerGuestId, Guid posGuestId, string smsText, DateTimeOffset smsDieTime, DateTimeOffset createdOn, Guid? terminalGroupId) 
			: base(id, createdOn, terminalGroupId)
		{
			SmsText = smsText;
			MainServerGuestId = mainServerGuestId;
			PosGuestId = posGuestId;
			SmsDieTime = smsDieTime;
		}

		public SendSmsTransaction()
		{
		}

		[DataMember(Name = "smsText")]
		public string SmsText { get; set; }

        /// <summary>
        /// Settable only by the constructor, subclasses or a serializer.
        /// </summary>
        [DataMember(Name = "smsDieTime")]
        public DateTimeOffset SmsDieTime { get; protected set; }
    }
}
