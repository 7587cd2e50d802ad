/*
 * Payment type with an optional GUID, an optional name and a deleted flag, the flag serialized
 * under the name deleted rather than isDeleted.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.MobileDelivery
{
	[DataContract]
	public class PaymentType
	{
		public PaymentType(Guid? id, string name, bool isDeleted)
		{
			Name = name;
			Id = id;
			IsDeleted = isDeleted;
		}

		[DataMember(Name = "id", IsRequired = false)]
		public Guid? Id { get; private set; }

		[DataMember(Name = "name", IsRequired = false)]
		public string Name { get; private set; }

		[DataMember(Name = "deleted", IsRequired = false)]
		public bool IsDeleted { get; private set; }
	}
}
