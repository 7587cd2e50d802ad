/*
 * Licence model of a CRM product: SaaS or Lifetime, SaaS being zero.
 */
namespace jalneLio.Domain.BO.ApplicationMarket
{
	public enum CrmProductLicenseType
	{
		SaaS = 0,

		Lifetime = 1
	}
}
