/*
 * Groups the four lists a delivery integration exchanges (order types, payment types, menu
 * folders, terminals) into one data contract whose members are all required.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration
{
	[DataContract]
	public class DeliveryIntegrationApiData
	{
		public DeliveryIntegrationApiData ()
		{
			// This constructor starts every list empty rather than null, so code that builds an
			// instance this way can enumerate the lists at once.
			OrderTypes = new OrderType[] {};
			PaymentTypes = new PaymentType[] {};
			MenuFolders = new MenuFolder[] {};
			DeliveryTerminals = new DeliveryTerminal[] {};
		}

		public DeliveryIntegrationApiData (
			OrderType[] orderTypes,
			PaymentType[] paymentTypes,
			MenuFolder[] menuFolders,
			DeliveryTerminal[] deliveryTerminals)
		{
			// The arrays are stored as given, null included, and the caller's array instances are
			// kept rather than copied.
			OrderTypes = orderTypes;
			PaymentTypes = paymentTypes;
			MenuFolders = menuFolders;
			DeliveryTerminals = deliveryTerminals;
		}

		[DataMember(IsRequired = true)]
		public OrderType[] OrderTypes { get; set; }

		[DataMember(IsRequired = true)]
		public PaymentType[] PaymentTypes { get; set; }

		[DataMember(IsRequired = true)]
		public MenuFolder[] MenuFolders { get; set; }

		[DataMember(IsRequired = true)]
		public DeliveryTerminal[] DeliveryTerminals { get; set; }
	}
}
