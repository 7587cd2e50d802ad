/*
 * Outcome of a check-in statistics calculation for a date, with error text on failure.
 */
using System;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	public class CalculateCheckinStatistics
	{
		public bool IsSuccess { get; set; }
		public DateTime Date { get; set; }
		public string ErrorText { get; set; }
	}
}
