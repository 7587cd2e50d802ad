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
        public Guid Id { get; private set; }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "number" )]
        public string Number { get; private set; }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "seriesName" )]
        public string SeriesName { get; private set; }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "seriesId" )]
        public Guid SeriesId { get; private set; }

        /// <summary>
        /// Без описания
        /// </summary>
        public NotActivatedCoupon( Guid id, string number, string seriesName, Guid seriesId )
        {
            // The setters are private, so this constructor is the only place in code that sets
            // them; the data contract serializer fills them on deserialization.
            Id = id;
            Number = number;
            SeriesName = seriesName;
            SeriesId = seriesId;
        }
    }
}
