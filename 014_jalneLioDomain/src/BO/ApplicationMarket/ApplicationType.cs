/*
 * Kind of marketplace application: web app, mobile app or service; WebApp is default.
 */
namespace jalneLio.Domain.BO.ApplicationMarket
{
	public enum ApplicationType
	{
		WebApp = 0,

		MobileApp = 1,

		Service = 2
	}
}
