namespace Loyalty.Brand.Resources
{
    /// <summary>
    /// Names of the brand that paths and messages carry. Brand and PosServerProductName make the
    /// POS data folder %APPDATA%\braratro\midaRex, the same folder that
    /// CommonConstants.GetAppDataLocation("midaRex") gives.
    /// </summary>
    public static class BrandInfo
    {
        public const string Brand = "braratro";

        public const string PosServerProductName = "midaRex";

        /// <summary>Name of the cloud API as messages show it.</summary>
        public const string CloudApi = "braratro Cloud API";
    }
}
