/*
 * Problem marker: a flag plus optional text; the constructor does not tie them together, so text
 * may be null while the flag is true.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class DeliveryProblemDto
	{
		public DeliveryProblemDto(bool hasProblem, string problem)
		{
			HasProblem = hasProblem;
			Problem = problem;
		}

		[DataMember(Name = "hasProblem")]
		public bool HasProblem { get; private set; }

		[DataMember(Name = "problem", IsRequired = false)]
		public string Problem { get; private set; }
	}
}
