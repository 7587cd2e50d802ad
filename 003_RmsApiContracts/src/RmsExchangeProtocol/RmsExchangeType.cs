namespace RmsApi.Contracts.RmsExchangeProtocol
{
    /// <summary>
    /// Exchange an RMS takes part in; members and values as in jalneLio.Domain.BO.RmsExchange.RmsExchangeType.
    /// </summary>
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
