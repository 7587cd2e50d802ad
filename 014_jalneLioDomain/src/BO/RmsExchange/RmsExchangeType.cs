/*
 * Kinds of RMS data exchange with implicit values from 0 (DeliveryOrders) to 14 (Notices), so
 * reordering members changes their numbers.
 */
namespace jalneLio.Domain.BO.RmsExchange
{
	public enum RmsExchangeType
	{
		DeliveryOrders,

		DeliverySettings,

		MobileDelivery,

		OrganizationUsers,

		PaymentTypes,

		StopLists,

		CustomersExchange,

		NomenclatureExport,

		CityExport,

		RmsSettings,

		Olaps,

		RabbitMq,

		EmployeesData,

		Events,

		Notices
	}
}
