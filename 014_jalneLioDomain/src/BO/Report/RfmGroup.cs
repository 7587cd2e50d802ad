/*
 * Immutable set of monetary, frequency and recency groups naming one RFM segment, fixed at
 * construction.
 */
namespace jalneLio.Domain.BO.Report
{
	public class RfmGroup
	{
		public RfmGroup(MonetaryGroup monetary, FrequencyGroup frequency, RecencyGroup recency)
		{
			Monetary = monetary;
			Frequency = frequency;
			Recency = recency;
		}

		public MonetaryGroup Monetary { get; }

		public FrequencyGroup Frequency { get; }

		public RecencyGroup Recency { get; }
	}
}
