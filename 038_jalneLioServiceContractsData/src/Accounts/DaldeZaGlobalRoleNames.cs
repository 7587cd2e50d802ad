namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// The value of BraratroOperator is the plural string, unlike its property name.
    /// </summary>
    public static class DaldeZaGlobalRoleNames
    {
        public static string BraratroAdmins => "BraratroAdmins";

        public static string BraratroSupport => "BraratroSupport";

        public static string BraratroOperator => "BraratroOperators";
    }
}
