using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// Requests an SMS with its text and an expiry time, setting the inherited guest ids.
	/// </summary>
	[DataContract]
	public class SendSmsTransaction : Transaction
	{
		/// <summary>
		/// posGuestId is non-nullable here, so a constructed SMS always has a POS guest id, while
		/// MainServerGuestId may be null.
		/// </summary>
		public SendSmsTransaction(Guid id, Guid? mainServerGuestId, Guid posGuestId, string smsText, DateTimeOffset smsDieTime, DateTimeOffset createdOn) : base(id, createdOn)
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

        [DataMember(Name = "smsDieTime")]
        public DateTimeOffset SmsDieTime { get; protected set; }
    }
}
