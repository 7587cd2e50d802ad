namespace jalneLio.Service.Contracts.Common
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Элемент сортировки.
    /// </summary>
    [DataContract]
    public sealed class SortElement
    {
        /// <summary>
        /// Private constructor used only by the serializer; it sets no defaults, so Ascending is
        /// whatever the payload says.
        /// </summary>
        private SortElement()
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="member">Имя аналитического показателя.</param>
        /// <param name="ascending">Порядок сортировки.</param>
        public SortElement(string member, bool ascending = true)
        {
            this.Member = member;
            this.Ascending = ascending;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "member", IsRequired = true)]
        public string Member { get; set; }

        /// <summary>
        /// Сортировать по возрастанию.
        /// </summary>
        [DataMember(Name = "ascending", IsRequired = true)]
        public bool Ascending { get; set; }
    }
}
