/*
 * Reports, for one corporate nutrition program given by name, how many guests an operation was
 * asked to touch and how many it actually changed.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class CorporateNutritionGuestsOperationResult
	{
        /// <summary>
        /// For serialization only
        /// </summary>
        [Obsolete("For serialization only")]
        protected CorporateNutritionGuestsOperationResult()
        {
        }

		public CorporateNutritionGuestsOperationResult(int requestedGuestsCount, int affectedGuestsCount, string corporateNutritionProgramName)
        {
            // The two counts are stored as given; nothing here checks that the affected count
            // stays at or below the requested one.
            RequestedGuestsCount = requestedGuestsCount;
			AffectedGuestsCount = affectedGuestsCount;
			CorporateNutritionProgramName = corporateNutritionProgramName;
        }

        [DataMember]
		public int RequestedGuestsCount { get; protected set; }

        [DataMember]
		public int AffectedGuestsCount { get; protected set; }

        [DataMember]
        public string CorporateNutritionProgramName { get; protected set; }
    }
}
