/*
 * Menu folder item; its constructor takes a non-nullable Guid and passes it up as the Id.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration
{
	[DataContract]
	public class MenuFolder : AbstractApiData
	{
		public MenuFolder (
			string name,
			Guid id) : base (name, id)
		{}
	}
}
