using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// A product that can be given for free.
    /// </summary>
    [DataContract(Name = "freeProduct")]
    public sealed class FreeProduct
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }

        /// <summary>
        /// Список всех разрешенных сайзов. Null - все сайзы разрешены.
        /// 
        /// Пустой список говорит, что бесплатный продукт не может быть выбран ни в одном из сайзов.
        /// Поведение эквивалентно удаленному продукуту.
        /// </summary>
        [DataMember(Name = "sizes")]
        public List<string> Sizes { get; set; }
    }
}
