namespace jalneLio.Common
{
	/// <summary>
	/// Folders of the running application.
	/// </summary>
	public static class AppEnvironment
	{
		/// <summary>
		/// The product's folder under the user's application data, created when missing.
		/// </summary>
		public static string GetAppDataLocation(string productName)
		{
			return CommonConstants.GetAppDataLocation(productName);
		}
	}
}
