/*
 * Top of the RFM result matrix: CreateEmpty builds 3 monetary bands, each with 4 frequency rows of
 * 4 zeroed recency cells, 48 cells in all, while the public parameterless constructor leaves
 * Monetaries null.
 */
using System.Linq;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Report
{
	[DataContract]
	public class RfmReportResult
	{
		public const int MonetaryGroupsAmount = 3;

		public const int FrequencyGroupsAmount = 4;

		public const int RecencyGroupsAmount = 4;

		public RfmReportResult()
		{
		}

		public static RfmReportResult CreateEmpty()
		{
			return new RfmReportResult(MonetaryGroupsAmount, FrequencyGroupsAmount, RecencyGroupsAmount);
		}

		private RfmReportResult(int monetaryGroupsAmount, int frequencyGroupsAmount, int recencyGroupsAmount)
		{
			Monetaries = Enumerable.Range(0, monetaryGroupsAmount)
				.Select(index => new Monetary(frequencyGroupsAmount, recencyGroupsAmount))
				.ToArray();
		}

		[DataMember(Name = "monetaries")]
		public Monetary[] Monetaries { get; set; }
	}
}
