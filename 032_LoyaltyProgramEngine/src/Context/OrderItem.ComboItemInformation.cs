using System;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Context
{
    public partial class OrderItem
    {
        /// <summary>
        /// Объект содержащий информацию о составе конструктора, для элементов являющихся компонентами конструктора
        /// </summary>
        [DataContract(Name = "comboItemInformation")]
        public class ComboItemInformation
        {
            /// <summary>
            /// Инициализирует новый экземпляр класса <see cref="ComboItemInformation"/>
            /// </summary>
            /// <param name="comboId"> Идентификатор текстового блока конструктора. </param>
            /// <param name="sourceId"> Идентификатор итогового блока конструктора. </param>
            /// <param name="groupId"> Идентификатор группы в конструкторе. </param>
            /// <param name="size"> Размер компонента конструктора. </param>
            public ComboItemInformation(Guid comboId, Guid sourceId, Guid groupId, string size = null)
            {
                // The ids are stored as given, with no check against Guid.Empty. The DataMember
                // names are the wire names, so renaming these properties does not change the
                // payload, but renaming the Name strings does.
                this.ComboId = comboId;
                this.ComboSourceId = sourceId;
                this.GroupId = groupId;
                // Size is optional and marked IsRequired = false, so a payload without "size"
                // leaves it null. Unlike the ids, Size has a public setter and can change after
                // construction.
                this.Size = size;
            }

            /// <summary>
            /// Идентификатор текстового блока конструктора
            /// </summary>
            [DataMember(Name = "comboId")]
            public Guid ComboId { get; private set; }

            /// <summary>
            /// Идентификатор итогового блока конструктора
            /// </summary>
            [DataMember(Name = "comboSourceId")]
            public Guid ComboSourceId { get; private set; }

            /// <summary>
            /// Идентификатор группы в конструкторе
            /// </summary>
            [DataMember(Name = "groupId")]
            public Guid GroupId { get; private set; }

            /// <summary>
            /// Размер компонента конструктора
            /// </summary>
            [DataMember(Name = "size", IsRequired = false)]
            public string Size { get; set; }
        }
    }
}
