namespace jalneLio.Service.Contracts.Data.ApplicationMarket {
	public enum AccessRightChangeSource {
		/// <summary>
		/// Do not use, will broke a backward compatibility with older clients
		/// </summary>
		Manually = 0,
		/// <summary>
		/// Manually is 0, so an unset value reads as Manually.
		/// </summary>
		FromCrm = 1
	}
}
