/*
 * Represents one row of a guest balance import. A success row holds an ImportBalanceInfo built
 * from the login, balance, delta and phone; an error row holds the message and source text.
 */
using jalneLio.Domain.BO;

using JetBrains.Annotations;

namespace jalneLio.Domain.Data.Guests
{
    public class ImportedBalanceRowInfo : ImportedRowInfo
    {
        [NotNull]
        public ImportBalanceInfo ImportBalanceInfo { get; }

        /// <summary>
        /// Sets SourceRow and clears IsIncorrect but leaves RowNumber unset.
        /// </summary>
        private ImportedBalanceRowInfo(ImportBalanceInfo balanceInfo, string sourceRow)
        {
            ImportBalanceInfo = balanceInfo;
            SourceRow = sourceRow;
            IsIncorrect = false;
        }

        /// <summary>
        /// The sourceRaw argument becomes SourceRow.
        /// </summary>
        public ImportedBalanceRowInfo(SpecificLoginInfo specificLoginInfo, decimal? balance, decimal? delta, string sourceRaw, string phone)
            : this(new ImportBalanceInfo(specificLoginInfo, balance, delta, phone), sourceRaw)
        {
        }

        public ImportedBalanceRowInfo(string errorMessage, string sourceRow, long rowNumber)
            : base(errorMessage, sourceRow, rowNumber)
        {
        }
    }
}
