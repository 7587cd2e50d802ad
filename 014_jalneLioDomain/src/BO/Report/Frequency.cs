/*
 * One frequency row of the RFM result matrix, with one Recency cell per recency group; the
 * parameterless constructor leaves Recencies null.
 */
using System.Linq;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Report
{
	[DataContract]
	public class Frequency
	{
		public Frequency()
		{
		}

		public Frequency(int recencyGroupsAmount)
		{
			Recencies = Enumerable.Range(0, recencyGroupsAmount).Select(index => new Recency()).ToArray();
		}

		[DataMember(Name = "recencies")]
		public Recency[] Recencies { get; set; }
	}
}
