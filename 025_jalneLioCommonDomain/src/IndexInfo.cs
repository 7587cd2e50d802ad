/*
 * Describes an index by name, two uniqueness flags and a type string, and maps that string to the
 * nested IndexType enum when Type is read. Only the three known type strings map. Any other string
 * is stored without complaint but makes Type throw.
 */
using System;

namespace jalneLio.Common.Domain
{
    public class IndexInfo
    {
        private const string INDEX_TYPE_CLUSTERED = "CLUSTERED";
        private const string INDEX_TYPE_NON_CLUSTERED = "NONCLUSTERED";
        private const string INDEX_TYPE_HEAP = "HEAP";

        /// <summary>
        /// Leaves TypeDesc null, which matches no case in Type, so reading Type on such an instance
        /// throws.
        /// </summary>
        private IndexInfo()
        {
        }

        public IndexInfo(string name, bool isUnique, bool isUniqueConstraint, string typeDesc = null)
        {
            Name = name;
            IsUnique = isUnique;
            IsUniqueConstraint = isUniqueConstraint;
            // A null type string defaults to NONCLUSTERED. Matching in Type is exact and
            // case-sensitive, so "clustered" in lower case would throw.
            TypeDesc = typeDesc ?? INDEX_TYPE_NON_CLUSTERED;
        }

        public string Name { get; private set; }
        public bool IsUnique { get; private set; }
        public bool IsUniqueConstraint { get; private set; }
        private string TypeDesc { get; set; }

        public IndexType Type
        {
            get
            {
                // Maps the stored string on every read. The result is not cached.
                switch (TypeDesc)
                {
                    case INDEX_TYPE_CLUSTERED:
                        return IndexType.Clustered;
                    case INDEX_TYPE_NON_CLUSTERED:
                        return IndexType.Nonclustered;
                    case INDEX_TYPE_HEAP:
                        return IndexType.Heap;
                    default:
                        // Unknown strings surface here, when Type is first read, not at
                        // construction.
                        throw new NotSupportedException("not supported typedesc: " + TypeDesc);
                }
            }
        }

        public enum IndexType
        {
            Clustered,
            Nonclustered,
            Heap
        }
    }
}
