/*
 * Holds a certificate's id, number and optional series id; Id and Number stay settable, while
 * SeriesId is fixed at construction.
 */
namespace LoyaltyProgramEngine.Context
{
	using System;

	public class Certificate
	{
		public Certificate(Guid id, string number, Guid? seriesId)
		{
			this.Id = id;
			this.Number = number;
			this.SeriesId = seriesId;
		}

		public Guid Id
		{
			get; set;
		}

		public string Number
		{
			get; set;
		}

		public Guid? SeriesId
		{
			get;
		}
	}
}
