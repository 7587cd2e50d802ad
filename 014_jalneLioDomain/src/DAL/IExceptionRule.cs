using System;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Rule matching exceptions by type, message and stack trace patterns, grouped and ranked by
    /// priority.
    /// </summary>
    public interface IExceptionRule
    {
        /// <summary> Id правила исключения </summary>
        Guid Id { get; }
        /// <summary> Код </summary>
        string Code { get; }
        /// <summary> Паттерн строки сообщения </summary>
        string MessagePattern { get; }
        /// <summary> Приоритет </summary>
        short Priority { get; }
        /// <summary> Группа правил </summary>
        int RuleGroup { get; }
        /// <summary> Паттерн трассы стека </summary>
        string StackTracePattern { get; }
        /// <summary> Паттерн типа исключения </summary>
        string TypePattern { get; }
    }
}
