/*
 * An immutable pair of a series id and its number, fixed by the constructor because both setters
 * are private.
 */
namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "seriesWithNotActivatedCoupons")]
    public class SeriesWithNotActivatedCoupons
    {
        /// <summary>
        /// Stores both arguments exactly as given and does not reject a null number.
        /// </summary>
        public SeriesWithNotActivatedCoupons(
            Guid id,
            string number)
        {
            this.Id = id;
            this.Number = number;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; private set; }

        [DataMember(Name = "number")]
        public string Number { get; private set; }
    }
}
