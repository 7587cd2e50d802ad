/*
 * Holds one guest import row: either the parsed JalneLioImportGuestInfo with its source text and
 * row number, or an error built by the base.
 */
using jalneLio.Service.Contracts.Front.Data.Guests;

namespace jalneLio.Domain.Data.Guests
{
    public class ImportedGuestRowInfo: ImportedRowInfo
    {
        /// <summary>
        /// Set only by the first constructor, so it is null for error rows.
        /// </summary>
        public JalneLioImportGuestInfo GuestInfo { get; private set; }

        public ImportedGuestRowInfo(JalneLioImportGuestInfo guestInfo, string sourceRow, long rowNumber)
        {
            GuestInfo = guestInfo;
            SourceRow = sourceRow;
            RowNumber = rowNumber;
        }

        public ImportedGuestRowInfo(string errorMessage, string sourceRow, long rowNumber)
            : base(errorMessage, sourceRow, rowNumber)
        {
        }
    }
}
