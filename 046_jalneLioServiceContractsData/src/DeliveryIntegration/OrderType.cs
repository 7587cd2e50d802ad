/*
 * Order type item built from a name and a non-nullable Guid handed to the base.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration
{
	[DataContract]
	public class OrderType : AbstractApiData
	{
		public OrderType (
			string name,
			Guid id) : base (name, id)
		{}
	}
}
