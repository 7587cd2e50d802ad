namespace jalneLio.Service.Contracts.Common
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Элемент группировки.
    /// </summary>
    [DataContract]
    public class GroupElement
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
        /// Сортировка. Используется только если эта группировка является последней в наборе группировок.
        /// </summary>
        [DataMember(Name = "ascending", IsRequired = true)]
        public bool Ascending { get; set; }

        /// <summary>
        /// Falls back to Member when UiMember is null; ApplyMapping fills UiMember so this survives
        /// remapping.
        /// </summary>
        public string UiMemberName => this.UiMember ?? this.Member;

        /// <summary>
        /// Logging formats each group as "g_" followed by this value.
        /// </summary>
        public override string ToString()
        {
            return this.Member;
        }
    }
}
