using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Без описания
    /// </summary>
    [DataContract( Name = "seriesWithNotActivatedCoupons" )]
    public class SeriesWithNotActivatedCoupons
    {
        /// <summary>
        /// Без описания
        /// </summary>
        public SeriesWithNotActivatedCoupons( Guid id, string number )
        {
            // Id and Number can only be set here in code; the private setters still let the data
            // contract serializer fill them on deserialization.
            Id = id;
            Number = number;
        }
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
    }
}
