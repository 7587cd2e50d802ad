using System;

namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Способ отображения идентификатора гостя.
    /// </summary>
    [Flags]
    public enum GuestsCheckinMode : byte
    {
        /// <summary>
        /// Нет настройки.
        /// </summary>
        None = 0,

        /// <summary>
        /// В терминал вводится магнитная карта.
        /// </summary>
        Card = 1,

        /// <summary>
        /// На терминале набирается номер телефона.
        /// </summary>
        Phone = 2,
        
        /// <summary>
        /// Kept for its bit value 4; other flags must not reuse it.
        /// </summary>
        [Obsolete]
        FindFaceId = 4,

        /// <summary>
        /// Both flags together, value 3.
        /// </summary>
        CardAndPhone = Card | Phone
    }
}
