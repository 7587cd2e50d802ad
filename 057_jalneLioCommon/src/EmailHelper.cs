namespace jalneLio.Common
{
    using System.Collections.Generic;
    using System.Linq;

    using EmailValidation;

    using Brarovo.Framework.Common;

    public static class EmailHelper
    {
        /// <summary>
        /// Обработка строки и разбиение на адреса с предварительным удалением лишних пробелов
        /// </summary>
        /// <param name="recipients">Строка с адресами, разделёнными запятыми, точкой с запятой или символом перехода на новую строку</param>
        /// <returns>массив обработанных почт</returns>
        public static string[] SplitRecipients(string recipients)
        {
            return recipients.Split(EncodingHelper.SplitDelimiters, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => !string.IsNullOrEmpty(x))
                .Select(x => x.Contains(EncodingHelper.CommentDelimiter) ? x.Substring(0, x.IndexOf(EncodingHelper.CommentDelimiter, System.StringComparison.Ordinal)) : x)
                .Select(x => x.Trim())
                .Where(x => !string.IsNullOrEmpty(x))
                .Distinct()
                .ToArray();
        }
        
        /// <summary>
        /// Returns the trimmed address when it passes validation, and null for null, blank or
        /// invalid input.
        /// </summary>
        public static string? ValidateAndGetEmailOrNull(string? email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }

            // корректируем строку для возможного сохранения
            var emailString = email!.Trim();

            // The two false arguments are passed through to EmailValidator.Validate unchanged.
            return !EmailValidator.Validate(emailString, false, false)
                ? null
                : emailString;
        }

        public static bool IsValid(string? email)
        {
            return !string.IsNullOrEmpty(ValidateAndGetEmailOrNull(email));
        }

        /// <summary>
        /// Проверяет адреса по формату
        /// </summary>
        /// <returns>признак того что все адреса валидны</returns>
        public static bool ValidateEmailsList(string recipients, out List<string> checkedRecipients, out List<string> incorrectRecipients)
        {
            checkedRecipients = new List<string>();
            incorrectRecipients = new List<string>();
            SplitRecipients(recipients).Split(
                IsValid,
                incorrectRecipients,
                checkedRecipients);
            // An empty or all-blank list counts as invalid even though no address was rejected.
            return incorrectRecipients.Count == 0 && checkedRecipients.Count > 0;
        }
    }
}
