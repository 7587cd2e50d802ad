namespace jalneLio.Service.Contracts.Common
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Элемент агрегатной функции.
    /// </summary>
    [DataContract]
    public class AggregateElement
    {
        /// <summary>
        /// Имя свойства в AnalyticViewModel.
        /// </summary>
        [DataMember(Name = "member", IsRequired = true)]
        public string Member { get; set; }

        /// <summary>
        /// Имя свойства в Extended версии Entity или AnalyticViewModel. Ему сопоставится значение из Member.
        /// Необходимо для свойств первичного ключа.
        /// </summary>
        [DataMember(Name = "uiMember", IsRequired = true)]
        public string UiMember { get; set; }

        /// <summary>
        /// Функция агрегирования.
        /// </summary>
        [DataMember(Name = "function", IsRequired = true)]
        public AggregateFunction Function { get; set; }

        /// <summary>
        /// Falls back to Member when UiMember is null, so a caller always gets a name; an empty
        /// UiMember is returned as is, not replaced.
        /// </summary>
        public string UiMemberName => this.UiMember ?? this.Member;
    }
}
