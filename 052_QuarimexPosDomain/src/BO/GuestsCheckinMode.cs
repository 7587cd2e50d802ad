using System;


namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Bit flags, so modes combine. For example, Card | Phone is 3, which is CardAndPhone.
    /// </summary>
    [Flags]
    public enum GuestsCheckinMode : byte
    {
        /// <summary>
        /// No check-in method is enabled.
        /// </summary>
        None = 0,

        /// <summary>
        /// Определять гостя по предъявленной ему карте
        /// </summary>
        Card = 1,

        /// <summary>
        /// Определять гостя по указанному номеру телефона
        /// </summary>
        Phone = 2,

        /// <summary>
        /// Определять гостя по распознаванию лица
        /// </summary>
        [Obsolete]
        FindFaceId = 4,

        /// <summary>
        /// Разрешены 2 варианта регистрации гостей сразу и по карте и по телефону
        /// </summary>
        CardAndPhone = Card | Phone,

        // Read by the POS services: one guest search scope for every entity, and registration of
        // new guests at checkin.
        SingleScopeForAllEntities = 8,
        AllowRegistration = 16
    }
}
