/*
 * Immutable pairing of a guest Id with one card's track and number, all fixed by the constructor.
 */
using System;

namespace Quarimex.Pos.Domain.BO {
    public class GuestIdWithCard {
        public GuestIdWithCard(Guid guestId, string track, string number) {
            GuestId = guestId;
            Track = track;
            Number = number;
        }

        public Guid GuestId { get; }
        public string Track { get; }
        public string Number { get; }
    }
}
