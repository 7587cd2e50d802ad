/*
 * Delivery terminal item whose constructor takes a non-nullable Guid, so it never leaves Id null.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration
{
	[DataContract]
	public class DeliveryTerminal : AbstractApiData
	{
		public DeliveryTerminal (
			string name,
			Guid id) : base (name, id)
		{}
	}
}
