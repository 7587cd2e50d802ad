/*
 * One cell of the RFM matrix: the number of guests in it and their orders sum.
 */
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Report
{
	[DataContract]
	public class Recency
	{
		[DataMember(Name = "guestsAmount")]
		public int GuestsAmount { get; set; }

		[DataMember(Name = "ordersSum")]
		public decimal OrdersSum { get; set; }
	}
}
