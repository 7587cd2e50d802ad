using System;
using JetBrains.Annotations;

namespace Brarovo.Troubleshooter.Core
{
    /// <summary>
    /// Date bounds for one collection run; each collector receives it and the run also writes it
    /// into the archive as CollectorParameters.xml.
    /// </summary>
    public sealed class CollectorParameters
    {
        public DateTime DateFrom { get; [UsedImplicitly] set; }
        public DateTime DateTo { get; [UsedImplicitly] set; }

        /// <summary>
        /// Parameterless constructor for a serializer that fills the settable properties
        /// afterwards.
        /// </summary>
        [UsedImplicitly]
        public CollectorParameters()
        {
        }

        public CollectorParameters(DateTime dateFrom, DateTime dateTo)
        {
            DateFrom = dateFrom;
            DateTo = dateTo;
        }
    }
}
