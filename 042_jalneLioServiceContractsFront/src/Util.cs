/*
 * Extension method that masks a string by keeping a few characters at each end and replacing the
 * middle with asterisks.
 */
using System;

namespace jalneLio.Service.Contracts.Front
{
    public static class Util
    {
        public static string Mask(this string stringToMask)
        {
            // A null string throws, and strings shorter than 4 characters are returned unchanged.
            if (stringToMask == null)
            {
                throw new ArgumentNullException(nameof(stringToMask));
            }

            if (string.IsNullOrEmpty(stringToMask) || stringToMask.Length < 4)
            {
                return stringToMask;
            }

            // Half the length, capped at 8, is rounded up to even and then split between the two
            // ends. Length 10 gives 5, rounded to 6, so 3 characters are kept on each side around
            // 4 asterisks.
            var lengthToVisible = Math.Min(stringToMask.Length / 2, 8);
            lengthToVisible = lengthToVisible % 2 == 0 ? lengthToVisible : lengthToVisible + 1;
            var halfLengthToVisible = lengthToVisible / 2;
            var prefix = stringToMask.Substring(0, halfLengthToVisible);
            var postfix = stringToMask.Substring(stringToMask.Length - halfLengthToVisible);
            var invisible = new string('*', stringToMask.Length - lengthToVisible);

            return prefix + invisible + postfix;
        }
    }
}
