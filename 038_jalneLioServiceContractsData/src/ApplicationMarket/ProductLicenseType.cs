/*
 * Product license models, with Saas as 0 and Lifetime as 1.
 */
namespace jalneLio.Service.Contracts.Data.ApplicationMarket {
	public enum ProductLicenseType {
		Saas = 0,
		Lifetime = 1
	}
}
