/*
 * Base data contract giving delivery-integration items a required Name and a nullable Id; the
 * protected constructor lets subclasses set both at once.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration
{
	[DataContract]
	public abstract class AbstractApiData
	{
		public AbstractApiData () { }

		protected AbstractApiData (string name, Guid? id)
		{
			Name = name;
			Id = id;
		}

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public Guid? Id { get; set; }
	}
}
