/*
 * Implicit values: Saas is 0, which is also the default, and Lifetime is 1.
 */
namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    public enum ProductLicenseType
    {
        Saas,

        Lifetime
    }
}
