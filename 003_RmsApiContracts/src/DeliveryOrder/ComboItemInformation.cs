/*
 * Links an order item or modifier to a combo through three ids: combo, source and group.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    /// <summary>
    /// Информация о принадлежности позиции заказа или модификатора к комбо.
    /// </summary>
    [DataContract(Name = "comboItemInformation")]
    public class ComboItemInformation
    {
        /// <summary>
        /// The only constructor takes all three ids, so code cannot build an instance without them.
        /// The sourceId argument is stored in ComboSourceId. The private setters leave the values
        /// fixed after construction, except when the serializer fills them on read.
        /// </summary>
        public ComboItemInformation(Guid comboId, Guid sourceId, Guid groupId)
        {
            ComboId = comboId;
            ComboSourceId = sourceId;
            GroupId = groupId;
        }
        [DataMember(IsRequired = true, Name = "comboId")]
        public Guid ComboId { get; private set; }
        [DataMember(IsRequired = true, Name = "comboSourceId")]
        public Guid ComboSourceId { get; private set; }
        [DataMember(IsRequired = true, Name = "groupId")]
        public Guid GroupId { get; private set; }
    }
}
