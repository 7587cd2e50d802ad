using System.Linq;

namespace Brarovo.Framework.Common.Phone
{
    /// <summary>
    /// How many SMS a text takes: 160 characters in one SMS of the GSM alphabet (153 a part when
    /// split), 70 (67 a part) when the text needs Unicode, e.g. for Cyrillic.
    /// </summary>
    public static class SmsUtils
    {
        private const string GsmChars =
            "@£$¥èéùìòÇ\nØø\rÅåΔ_ΦΓΛΩΠΨΣΘΞÆæßÉ !\"#¤%&'()*+,-./0123456789:;<=>?" +
            "¡ABCDEFGHIJKLMNOPQRSTUVWXYZÄÖÑÜ§¿abcdefghijklmnopqrstuvwxyzäöñüà^{}\\[~]|€";

        public static int GetSmsCountEstimation(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }

            var isGsm = text.All(c => GsmChars.IndexOf(c) >= 0);
            var single = isGsm ? 160 : 70;
            var part = isGsm ? 153 : 67;
            return text.Length <= single ? 1 : (text.Length + part - 1) / part;
        }
    }
}
