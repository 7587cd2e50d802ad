namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// Order/chque contract.
    /// </summary>
    [DataContract(Name = "order")]
    public sealed class Order
    {
        /// <summary>
        /// Order identifier.
        /// </summary>
        [DataMember(Name = "id")] 
        public Guid Id { get; set; }

        /// <summary>
        /// Total sum, including sales taxes and service charges, but excluding items that are discounted.
        /// </summary>
        [DataMember(Name = "sumAfterDiscount")] 
        public decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Order sum sent next to SumAfterDiscount; the two differ when discounts apply.
        /// </summary>
        [DataMember(Name = "sum")] 
        public decimal Sum { get; set; }

        /// <summary>
        /// Line items of the order; a modifier refers to its parent item through ParentId.
        /// </summary>
        [DataMember(Name = "items")] 
        public OrderItem[] Items { get; set; }

        [DataMember(Name = "tableNumber")] 
        public int TableNumber { get; set; }

        [DataMember(Name = "number")] 
        public int Number { get; set; }

        /// <summary>
        /// Null until a fiscal cheque number has been assigned to the order.
        /// </summary>
        [DataMember(Name = "fiscalChequeNumber")] 
        public int? FiscalChequeNumber { get; set; }

        [DataMember(Name = "guestCount")] 
        public int GuestsCount { get; set; }

        [DataMember(Name = "waiterName")] 
        public string WaiterName { get; set; }

        [DataMember(Name = "cashierName")] 
        public string CashierName { get; set; }

        [DataMember(Name = "openTime")]
        public DateTimeOffset OpenTime { get; set; }

        /// <summary>
        /// Null while no precheque has been printed for the order.
        /// </summary>
        [DataMember(Name = "prechequeTime")]
        public DateTimeOffset? PrechequeTime { get; set; }

        /// <summary>
        /// Null while the order is still open.
        /// </summary>
        [DataMember(Name = "closeTime")]
        public DateTimeOffset? CloseTime { get; set; }

        [DataMember(Name = "pointOfSaleGroupName")] 
        public string PointOfSaleGroupName { get; set; }

        /// <summary>
        /// Optional on the wire, so senders that leave it out still deserialize, with a null value.
        /// </summary>
        [DataMember(Name = "orderTypeId", IsRequired = false)] 
        public Guid? OrderTypeId { get; set; }
    }

    /// <summary>
    /// One order line; ItemType decides how ParentId and ComboInformation are read.
    /// </summary>
    [DataContract(Name = "orderItem")]
    public sealed class OrderItem
    {
        /// <summary>
        /// Reference to order item.
        /// </summary>
        [DataMember(Name = "id")] 
        public Guid Id { get; set; }

        /// <summary>
        /// Just a reference to parent node.
        /// </summary>
        [DataMember(Name = "parentId")] 
        public Guid? ParentId { get; set; }

        /// <summary>
        /// Product code that Upsale.ProductCodes entries name.
        /// </summary>
        [DataMember(Name = "productCode")] 
        public string ProductCode { get; set; }

        [DataMember(Name = "productName")] 
        public string ProductName { get; set; }

        /// <summary>
        /// Quantity of the product, as a decimal so fractional amounts can be carried.
        /// </summary>
        [DataMember(Name = "amount")] 
        public decimal Amount { get; set; }

        [DataMember(Name = "sum")] 
        public decimal Sum { get; set; }

        /// <summary>
        /// Price, including sales taxes and service charges but excluding discounts.
        /// </summary>
        [DataMember(Name = "sumAfterDiscount")] 
        public decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Price, including sales taxes and service charges, excluding ACTION discount.
        /// </summary>
        [DataMember(Name = "sumAfterAllDiscounts", IsRequired = false)] 
        public decimal? SumAfterAllDiscounts { get; set; }

        [DataMember(Name = "comment")] 
        public string Comment { get; set; }

        /// <summary>
        /// Print Time of the item.
        /// </summary>
        [DataMember(Name = "printTime")] 
        public DateTimeOffset? PrintTime { get; set; }

        /// <summary>
        /// Category name of the item.
        /// </summary>
        [DataMember(Name = "productCategory")] 
        public string ProductCategory { get; set; }

        /// <summary>
        /// Size of the item.
        /// </summary>
        [DataMember(Name = "size")] 
        public string Size { get; set; }

        /// <summary>
        /// Combo membership of the item; modifiers carry null here, as their enum comment says.
        /// </summary>
        [DataMember(Name = "comboInformation")] 
        public ComboItemInformation ComboInformation { get; set; }

        [DataMember(Name = "itemType")] 
        public OrderItemType ItemType { get; set; }

        /// <summary>
        /// Combo link set once through the constructor; the setters are private so only the
        /// constructor fills the values.
        /// </summary>
        [DataContract(Name = "comboItemInformation")]
        public class ComboItemInformation
        {
            public ComboItemInformation(Guid comboId, Guid sourceId, Guid groupId)
            {
                this.ComboId = comboId;
                this.ComboSourceId = sourceId;
                this.GroupId = groupId;
            }

            [DataMember(Name = "comboId")]
            public Guid ComboId { get; private set; }

            [DataMember(Name = "comboSourceId")]
            public Guid ComboSourceId { get; private set; }

            [DataMember(Name = "groupId")]
            public Guid GroupId { get; private set; }
        }

        /// <summary>
        /// Kind of order line; sent by its member name, so renaming or reordering members changes
        /// the contract.
        /// </summary>
        public enum OrderItemType
        {
            /// <summary>
            /// Product running over sales configuration.
            /// </summary>
            ProductItem,

            /// <summary>
            /// Product comprised over product configuration.
            /// </summary>
            CompoundComponent,

            /// <summary>
            /// Product modifiers.
            /// Should always contain parent guid. Contains information about source item, source group guids.
            /// ComboInformation - null.
            /// </summary>
            Modifier,

            /// <summary>
            /// Common dish modifier (it appears regardless of the condition that applies to the dish).
            /// </summary>
            CommonModifier,
        }

        /// <summary>
        /// Lists every data member as "Name: value" for logging. Pairs are joined with no
        /// separator, and arrays and nested objects print as their type names.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Reflection picks only properties marked with DataMemberAttribute, so the output
            // follows the contract members.
            foreach (System.Reflection.PropertyInfo prop in this.GetType()
                .GetProperties()
                .Where(p => p.IsDefined(typeof(DataMemberAttribute), true)))
            {
                builder.AppendFormat("{0}: {1}", prop.Name, prop.GetValue(this, null));
            }

            return builder.ToString();
        }
    }
}
