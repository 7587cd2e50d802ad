/*
 * Kinds of application-market entry, with explicit numeric values 0, 1 and 2.
 */
namespace jalneLio.Service.Contracts.Data.ApplicationMarket {
	public enum ApplicationType {
		WebApp  = 0,
		MobileApp = 1,
		Service = 2
	}
}
