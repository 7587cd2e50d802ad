using System;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Описывает элемент заказа.
    /// </summary>
    [DataContract( Name = "orderItem" )]
    public sealed class OrderItem
    {
        /// <summary>
        /// Тип элемента
        /// </summary>
        public enum OrderItemType
        {
            /// <summary>
            /// Values are fixed explicitly, so reordering or inserting members does not shift the
            /// numbers that get serialized for ItemType.
            /// </summary>
            ProductItem = 0,
            CompoundComponent = 1,
            Modifier = 2,
            CommonModifier = 3,
        }

        /// <summary>
        /// ID.
        /// </summary>
        [DataMember( Name = "id" )]
        public Guid Id { get; set; }

        /// <summary>
        /// ID родительского элемента.
        /// </summary>
        [DataMember( Name = "parentId" )]
        public Guid? ParentId { get; set; }

        /// <summary>
        /// Код товара.
        /// </summary>
        [DataMember( Name = "productCode" )]
        public string ProductCode { get; set; }

        /// <summary>
        /// Имя товара.
        /// </summary>
        [DataMember( Name = "productName" )]
        public string ProductName { get; set; }

        /// <summary>
        /// Количество товара
        /// </summary>
        [DataMember( Name = "amount" )]
        public decimal Amount { get; set; }

        /// <summary>
        /// Стоимость со скидками добавок.
        /// </summary>
        [DataMember( Name = "sum" )]
        public decimal Sum { get; set; }

        /// <summary>
        /// Стоимость со всеми скидками (включая скидки добавок).
        /// </summary>
        [DataMember( Name = "sumAfterDiscount" )]
        public decimal SumAfterDiscount { get; set; }
        
        /// <summary>
        /// Стоимость со всеми скидками (включая все скидки). Необходимо для разделения скидки на пропорцию между блюдом, его
        /// добавками и его количеством в чеке
        /// </summary>
        [DataMember( Name = "sumAfterAllDiscounts", IsRequired = false )]
        public decimal? SumAfterAllDiscounts { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        [DataMember( Name = "comment" )]
        public string Comment { get; set; }

        /// <summary>
        /// Время печати блюда.
        /// </summary>
        [DataMember( Name = "printTime" )]
        public DateTimeOffset? PrintTime { get; set; }

        /// <summary>
        /// Категория товара.
        /// </summary>
        [DataMember( Name = "productCategory" )]
        public string ProductCategory { get; set; }

        /// <summary>
        /// Размер блюда
        /// </summary>
        [DataMember( Name = "size" )]
        public string Size { get; set; }

        /// <summary>
        /// Данные по комбо. Если null, то элемент не связан с комбо.
        /// </summary>
        [DataMember( Name = "comboInformation" )]
        public ComboItemInformation ComboInformation { get; set; }
        
        /// <summary>
        /// Тип элемента заказа
        /// </summary>
        [DataMember( Name = "itemType" )]
        public OrderItemType ItemType { get; set; }

        /// <summary>
        /// Строковое представление сериализуемых свойств элемента заказа
        /// </summary>
        public override string ToString()
        {
            // Only public properties marked with DataMemberAttribute are listed, so the text
            // mirrors the serialized shape and skips anything not on the wire.
            var retVal = new System.Text.StringBuilder();
            var props = GetType().GetProperties().
                Where( p => p.IsDefined( typeof( DataMemberAttribute ), true ) );
            foreach( var prop in props )
            {
                // Entries are appended with no separator between them. A null value prints as an
                // empty string after the colon, and ComboInformation shows its type name, because
                // it does not override ToString.
                retVal.AppendFormat( "{0}: {1}", prop.Name, prop.GetValue( this, null ) );
            }
            // For an item with no DataMember properties the result would be an empty string, but
            // the shown class always has some.
            return retVal.ToString();
        }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataContract( Name = "comboItemInformation" )]
        public class ComboItemInformation
        {
            /// <summary>
            /// Без описания
            /// </summary>
            [DataMember( Name = "comboId" )]
            public Guid ComboId { get; private set; }

            /// <summary>
            /// Без описания
            /// </summary>
            [DataMember( Name = "comboSourceId" )]
            public Guid ComboSourceId { get; private set; }

            /// <summary>
            /// Без описания
            /// </summary>
            [DataMember( Name = "groupId" )]
            public Guid GroupId { get; private set; }

            /// <summary>
            /// Без описания
            /// </summary>
            public ComboItemInformation( Guid comboId, Guid sourceId, Guid groupId )
            {
                // The setters are private, so this constructor is the only place in code that sets
                // the combo link; the "sourceId" argument is stored in ComboSourceId.
                ComboId = comboId;
                ComboSourceId = sourceId;
                GroupId = groupId;
            }
        }
    }
}
