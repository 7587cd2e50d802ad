using System;

namespace midaRex.Pos.Common.Services
{
    /// <summary>
    /// Исключение для неверных настроек POS. Используемый при передаче настроек,
    /// в результате которых нарушается работа POS.
    /// </summary>
    public sealed class WrongPosSettingsException : Exception
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="WrongPosSettingsException"/> с указанным сообщением.
        /// </summary>
        /// <param name="message">Сообщение об ошибке.</param>
        public WrongPosSettingsException(string message)
            : base(message)
        {
        }
    }
}
