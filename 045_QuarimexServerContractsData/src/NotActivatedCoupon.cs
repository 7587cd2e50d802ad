using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Без описания
    /// </summary>
    [DataContract( Name = "notActivatedCoupon" )]
    public class NotActivatedCoupon
    {
        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "id" )]
        public Guid Id { get; }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "number" )]
        public string Number { get; }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "seriesName" )]
        public string SeriesName { get; }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "seriesId" )]
        public Guid SeriesId { get; }

        /// <summary>
        /// Без описания
        /// </summary>
        public NotActivatedCoupon( Guid id, string number, string seriesName, Guid seriesId )
        {
            // The properties are get-only, so this constructor is the only place in code that sets
            // them; after construction the object does not change through its public members.
            Id = id;
            Number = number;
            SeriesName = seriesName;
            SeriesId = seriesId;
        }
    }
}
