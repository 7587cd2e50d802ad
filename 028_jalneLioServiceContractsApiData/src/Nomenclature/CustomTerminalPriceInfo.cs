using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary> Продукт отличается в различных точках продаж (информация о терминале - цена)
    /// </summary>
    [DataContract]
    public class CustomTerminalPriceInfo
    {
        /// <summary> Терминал 
        /// </summary>
        [DataMember(Name = "terminalId")]
        public Guid TerminalId { get; set; }

        /// <summary> Цена 
        /// </summary>
        [DataMember(Name = "price")]
        public decimal Price { get; set; }

        /// <summary> Ценовая категория
        /// </summary>
        [DataMember(Name = "priceCategory")]
        public Guid? PriceCategory { get; set; }
    }
}
