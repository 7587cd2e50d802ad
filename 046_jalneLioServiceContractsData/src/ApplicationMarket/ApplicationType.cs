/*
 * No explicit values are given, so WebApp, MobileApp and Service are 0, 1 and 2.
 */
namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    public enum ApplicationType
    {
        WebApp,

        MobileApp,

        Service
    }
}
