/*
 * Holds an optional last date, an optional last id and a batch size for reading data in batches.
 * The size-only constructor leaves both markers null, and ToString prints null markers as empty
 * text.
 */
using System;

namespace jalneLio.Common.Domain
{
    public class BatchByDateAndId
    {
        public BatchByDateAndId(DateTime? lastDate, Guid? lastId, int batchSize)
        {
            LastDate = lastDate;
            LastId = lastId;
            BatchSize = batchSize;
        }

        public BatchByDateAndId(int batchSize)
            : this(null, null, batchSize)
        { }

        public DateTime? LastDate { get; }
        public Guid? LastId { get; }
        public int BatchSize { get; }

        public override string ToString()
        {
            return $"Size: {BatchSize}, Date: {LastDate}, Id: {LastId}";
        }
    }
}
