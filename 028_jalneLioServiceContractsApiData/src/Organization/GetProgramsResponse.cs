/*
 * Wraps the program list returned to the caller; the array is stored by reference and may be null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class GetProgramsResponse
    {
        public GetProgramsResponse(ExtendedCorporateNutritionInfo[] programs)
        {
            Programs = programs;
        }

        [DataMember(Name = "Programs")]
        public ExtendedCorporateNutritionInfo[] Programs { get; private set; }
	}
}
