using System;

namespace jalneLio.Service.Contracts.Exceptions
{
    /// <summary>
    /// Исключения для передачи в Fault контракта IMqService
    /// </summary>
    public abstract class CustomFaultException : Exception
    {
        /// <summary>
        /// Для контрактных исключений должен быть конструктор с параметрами (string, string) иначе конструктор Exception(string) имеет больший приоритет
        /// и тогда при передаче через wcf теряется всё, кроме message.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Для контрактных исключений должен быть конструктор с параметрами (string, string) иначе конструктор Exception(string) имеет больший приоритет
        /// и тогда при передаче через wcf теряется всё, кроме message.
        /// </summary>
        public string FrontMessage { get; set; }
    }
}
