/*
 * A latitude and longitude pair that is read-only from outside; derived types can still reset the
 * values.
 */
namespace jalneLio.Common
{
	public class Location
	{
        /// <summary>
        /// Stores the values without range checks; LocationHelper.ValidateAndGetLocation applies
        /// the ±90 and ±180 limits.
        /// </summary>
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; protected set; }
		public double Longitude { get; protected set; }
	}
}
