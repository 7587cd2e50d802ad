/*
 * Mutable problem marker: a flag and optional text, which nothing here requires to agree.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDeliveryDto
{
	[DataContract]
	public class DeliveryProblemDto
	{
		[DataMember(Name = "hasProblem")]
		public bool HasProblem { get; set; }

		[DataMember(Name = "problem", IsRequired = false)]
		public string Problem { get; set; }
	}
}
