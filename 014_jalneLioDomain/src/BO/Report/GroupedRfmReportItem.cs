/*
 * One aggregate row: an RFM group combination with its orders sum and orders count.
 */
using System;

namespace jalneLio.Domain.BO.Report
{
	public class GroupedRfmReportItem
	{
		public MonetaryGroup Monetary { get; set; }
		public FrequencyGroup Frequency { get; set; }
		public RecencyGroup Recency { get; set; }
		public Decimal OrdersSum { get; set; }
		public Int32 OrdersCount { get; set; }
	}
}
