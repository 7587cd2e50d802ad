/*
 * One monetary band of the RFM result, bounded by From and To, holding one Frequency row per
 * frequency group, each pre-filled with one Recency cell per recency group.
 */
using System.Linq;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Report
{
	[DataContract]
	public class Monetary
	{
		public Monetary()
		{
		}

		public Monetary(int frequencyGroupsAmount, int recencyGroupsAmount)
		{
			Frequencies = Enumerable.Range(0, frequencyGroupsAmount).Select(index => new Frequency(recencyGroupsAmount)).ToArray();
		}

		[DataMember(Name = "from")]
		public decimal From { get; set; }

		[DataMember(Name = "to")]
		public decimal To { get; set; }

		[DataMember(Name = "frequencies")]
		public Frequency[] Frequencies { get; set; }
	}
}
