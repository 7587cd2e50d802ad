/*
 * Describes one imported source row and its error state, and can write the row back as a CSV line
 * with the error message appended.
 */
using System;
using jalneLio.Domain.Properties;

namespace jalneLio.Domain.Data
{
    public class ImportedRowInfo
    {
        /// <summary>
        /// Readable only inside this class; derived types set it.
        /// </summary>
        protected string SourceRow { private get; set; }
        public string ErrorMessage { get; set; }
        public long RowNumber { get; protected set; }
        public string RowNumberInfo { get { return string.Format(Resources.RowNumber, RowNumber); } }

        public bool IsIncorrect { get; set; }


        protected ImportedRowInfo()
        {
        }

        /// <summary>
        /// Rows built through this constructor are always marked incorrect.
        /// </summary>
        protected ImportedRowInfo(string errorMessage, string sourceRow, long rowNumber)
        {
            ErrorMessage = errorMessage;
            SourceRow = sourceRow;
            IsIncorrect = true;
            RowNumber = rowNumber;
        }

        public string ToString(char csvSeparator, string defaultErrorMessage)
        {
            // Example: SourceRow "a;b", separator ';' and message "Bad, value" give "a;b;Bad
            // value". Newlines are removed, and semicolons and commas in the message become spaces
            // so the message stays one field. If both messages are null, nothing follows the
            // separator.
            return string.Format("{0}{1}{2}", SourceRow, csvSeparator, (ErrorMessage ?? defaultErrorMessage)?.Replace(Environment.NewLine, string.Empty).Replace(';', ' ').Replace(',', ' ') ?? string.Empty);
        }
    }
}
