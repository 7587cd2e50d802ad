/*
 * Source kinds for guest categories, with explicit int values 0, 1 and 2.
 */
namespace jalneLio.Service.Contracts.Data {
	public enum GuestCategorySource : int {
		Ui = 0,
		BraratroWebUi = 1,
		Api = 2
	}
}
