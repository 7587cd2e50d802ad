using System.Text;

namespace LoyaltyProgramEngine
{
    /// <summary>
    /// Используется для совместного использования одного StringBuilder, внутри которого формируется лог
    /// </summary>
    public interface IAppendableToStringBuilder
    {
        /// <summary>
        /// Добавляем текст в StringBuilder
        /// </summary>
        StringBuilder AppendToStringBuilder(StringBuilder sb);
    }
}
