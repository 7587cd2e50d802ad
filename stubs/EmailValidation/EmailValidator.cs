// Stand-in for the EmailValidation library, which is not served: checks an address against the
// RFC 5321/5322 addr-spec (dot-atom or quoted local part, '@', host name or address literal).
using System;
using System.Net;
using System.Net.Sockets;

namespace EmailValidation
{
    public static class EmailValidator
    {
        private const string AtomCharacters = "!#$%&'*+-/=?^_`{|}~";
        private const int MaxLocalPartLength = 64;
        private const int MaxDomainLength = 255;
        private const int MaxLabelLength = 63;

        /// <param name="allowTopLevelDomains">Accept a domain of one label, as in user@localhost.</param>
        /// <param name="allowInternational">Accept UTF-8 characters (RFC 6531) in the local part and domain.</param>
        public static bool Validate(string email, bool allowTopLevelDomains = false, bool allowInternational = false)
        {
            if (email == null)
                throw new ArgumentNullException(nameof(email));

            var at = email.LastIndexOf('@');
            if (at <= 0 || at == email.Length - 1)
                return false;

            var local = email.Substring(0, at);
            var domain = email.Substring(at + 1);

            return local.Length <= MaxLocalPartLength
                && IsLocalPart(local, allowInternational)
                && (IsAddressLiteral(domain) || IsDomain(domain, allowTopLevelDomains, allowInternational));
        }

        private static bool IsAtomChar(char c, bool allowInternational)
        {
            return c < 128 ? char.IsLetterOrDigit(c) || AtomCharacters.IndexOf(c) >= 0 : allowInternational;
        }

        private static bool IsLocalPart(string local, bool allowInternational)
        {
            if (local.Length >= 2 && local[0] == '"' && local[local.Length - 1] == '"')
                return IsQuotedString(local.Substring(1, local.Length - 2), allowInternational);

            // dot-atom: atoms separated by single dots, no leading or trailing dot
            var atomLength = 0;
            foreach (var c in local)
            {
                if (c == '.')
                {
                    if (atomLength == 0)
                        return false;
                    atomLength = 0;
                }
                else if (IsAtomChar(c, allowInternational))
                    atomLength++;
                else
                    return false;
            }
            return atomLength > 0;
        }

        private static bool IsQuotedString(string text, bool allowInternational)
        {
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '\\')
                {
                    if (++i == text.Length)
                        return false;
                }
                else if (c == '"' || c == '\r' || c == '\n' || (c >= 128 && !allowInternational))
                    return false;
            }
            return true;
        }

        private static bool IsDomain(string domain, bool allowTopLevelDomains, bool allowInternational)
        {
            if (domain.Length > MaxDomainLength)
                return false;

            var labels = domain.Split('.');
            if (labels.Length < 2 && !allowTopLevelDomains)
                return false;

            foreach (var label in labels)
            {
                if (label.Length == 0 || label.Length > MaxLabelLength || label[0] == '-' || label[label.Length - 1] == '-')
                    return false;
                foreach (var c in label)
                {
                    if (!(c < 128 ? char.IsLetterOrDigit(c) || c == '-' : allowInternational))
                        return false;
                }
            }
            return true;
        }

        private static bool IsAddressLiteral(string domain)
        {
            if (domain.Length < 3 || domain[0] != '[' || domain[domain.Length - 1] != ']')
                return false;

            var literal = domain.Substring(1, domain.Length - 2);
            const string ipv6Tag = "IPv6:";
            IPAddress address;
            if (literal.StartsWith(ipv6Tag, StringComparison.OrdinalIgnoreCase))
                return IPAddress.TryParse(literal.Substring(ipv6Tag.Length), out address)
                    && address.AddressFamily == AddressFamily.InterNetworkV6;

            return literal.Split('.').Length == 4
                && IPAddress.TryParse(literal, out address)
                && address.AddressFamily == AddressFamily.InterNetwork;
        }
    }
}
