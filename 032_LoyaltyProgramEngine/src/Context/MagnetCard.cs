/*
 * Holds a magnetic card's track data and number, both settable after construction.
 */
namespace LoyaltyProgramEngine.Context
{
	public class MagnetCard
	{
		public MagnetCard(string cardTrack, string cardNumber)
		{
			this.Track = cardTrack;
			this.Number = cardNumber;
		}

		public string Track
		{
			get;
			set;
		}

		public string Number
		{
			get;
			set;
		}
	}
}
