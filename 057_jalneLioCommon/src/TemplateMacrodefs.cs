/*
 * Template placeholder tokens. Each token includes its braces, so a template replaces the literal
 * text, for example "{Sum}", in one step.
 */
namespace jalneLio.Common
{
    public static class TemplateMacrodefs
    {
        public const string UserName = "{UserName}";
        public const string SumPlaceholder = "{Sum}";
        public const string CertificateNumberPlaceholder = "{CertificateNumber}";
        public const string BalancePlaceholder = "{Balance}";
        public const string WalletNamePlaceholder = "{WalletName}";
    }
}
