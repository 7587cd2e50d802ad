namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Role names as the enum member names. Renaming an enum member changes these strings.
    /// </summary>
    public static class DaldeZaGlobalRoleNames
    {
        public static string BraratroAdmins => DaldeZaGlobalRoles.BraratroAdmins.ToString();

        public static string BraratroSupport => DaldeZaGlobalRoles.BraratroSupport.ToString();

        /// <summary>
        /// The property name is singular but it maps to BraratroOperators, so the string is
        /// "BraratroOperators".
        /// </summary>
        public static string BraratroOperator => DaldeZaGlobalRoles.BraratroOperators.ToString();
    }
}
