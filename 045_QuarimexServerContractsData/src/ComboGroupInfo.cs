using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Items the terminal placed into one combo group.
    /// </summary>
    [DataContract(Name = "comboGroupInfo")]
    public sealed class ComboGroupInfo
    {
        [DataMember(Name = "comboGroupId")]
        public Guid ComboGroupId { get; set; }

        /// <summary>
        /// Список элементов, которые попадают в соответствующую комбо-группу.
        /// 
        /// В модификациях указывается только ProductCode и Size.
        /// 
        /// У элементов неважно client-id или данные из справочника.
        /// </summary>
        [DataMember(Name = "orderItemWithModifiers")]
        public OrderItem[] OrderItemWithModifiers { get; set; }

    }
}
