using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
	/// <summary>
	/// Proto members are optional, so a zero balance or limit is read back as zero.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class SmsBalanceInfo
	{
		/// <summary>
		/// Общее количество СМС на текущий момент
		/// </summary>
		[DataMember]
		[ProtoMember(1)]
		public int CurrentBalance { get; set; }
		
		/// <summary>
		/// Порог оповещения об окончании СМС
		/// </summary>
		[DataMember]
		[ProtoMember(2)]
		public int LowBalanceLimit { get; set; }

		/// <summary>
		/// Serializer constructor.
		/// </summary>
		private SmsBalanceInfo()
		{
		}

		public SmsBalanceInfo(int currentBalance, int lowBalanceLimit)
		{
			CurrentBalance = currentBalance;
			LowBalanceLimit = lowBalanceLimit;
		}
	}
}
