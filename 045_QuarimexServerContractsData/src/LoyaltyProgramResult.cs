using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.V7.Data;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Описывает результат работы акции с одним гостём:
    /// указание, применена ли акция, набор скидок, набор бесплатных товаров и т.д.
    /// </summary>
    [DataContract( Name = "loyaltyProgramResult" )]
    public sealed class LoyaltyProgramResult
    {
        /// <summary>
        /// ID акции, для которой сформирован результат акции.
        /// Устаревшее свойство. Используйте <see cref="MarketingCampaignId" />
        /// </summary>
        [Obsolete]
        // ReSharper disable once InconsistentNaming
        [DataMember( Name = "programId", IsRequired = true )]
        public Guid ProgramId
        {
            // The getter and private setter forward to MarketingCampaignId, so the serialized
            // "programId" and "marketingCampaignId" always carry the same value, and reading
            // either one on deserialization fills the other.
            get { return MarketingCampaignId; }
            // Because the setter is private, code can only change this value through
            // MarketingCampaignId, while the data contract serializer can still write it through
            // this setter.
            private set { MarketingCampaignId = value; }
        }

        /// <summary>
        /// ID акции, для которой сформирован результат акции.
        /// </summary>
        [DataMember( Name = "marketingCampaignId", IsRequired = true )]
        public Guid MarketingCampaignId { get; set; }

        /// <summary>
        /// Имя акции, для которой сформирован результат акции.
        /// </summary>
        [DataMember( Name = "name", IsRequired = true )]
        public string Name { get; set; }

        /// <summary>
        /// Описание скидок, применённых к заказу, по товарам, категориям товаров или целиком к заказу.
        /// Устаревшее свойство. Используйте <see cref="Discounts" />
        /// </summary>
        [Obsolete]
        [DataMember( Name = "operations", IsRequired = true )]
        public LoyaltyOperation[] Operations
        {
            // This returns the same array instance as Discounts, so the "operations" and
            // "discounts" members serialize identical content.
            get { return Discounts; }
            // Assigning here replaces Discounts too, so whichever of the two members is
            // deserialized last decides the value of both.
            set { Discounts = value; }
        }

        /// <summary>
        /// Описание скидок, применённых к заказу, по товарам, категориям товаров или целиком к заказу.
        /// </summary>
        [DataMember( Name = "discounts", IsRequired = true )]
        public LoyaltyOperation[] Discounts { get; set; }

        /// <summary>
        /// Описание Upsales, сработавших в данной программе
        /// </summary>
        [DataMember( Name = "upsales", IsRequired = true )]
        public Upsale[] Upsales { get; set; }

        /// <summary>
        /// Описание бесплатных товаров, присутствующих в чеке.
        /// </summary>
        [DataMember( Name = "freeProducts", IsRequired = true )]
        public FreeProductsGroup[] FreeProducts { get; set; }

        /// <summary>
        /// Описание комбо-спецификаций, применяемых к чеку
        /// </summary>
        [DataMember( Name = "combos", IsRequired = true )]
        public ComboSpecification[] Combos { get; set; }

        /// <summary>
        /// Описание списка комбо-спецификаций, которые можно включить в чек
        /// </summary>
        [DataMember( Name = "availableCombos", IsRequired = true )]
        public AvailableCombo[] AvailableCombos { get; set; }

        /// <summary>
        /// Описание состояния ручных условий в программе
        /// </summary>
        [DataMember( Name = "manualConditions", IsRequired = true )]
        public ManualCondition[] ManualConditions { get; set; }

        /// <summary>
        /// Определяет, нужно ли активировать сертификат для исполнения программы
        /// </summary>
        [DataMember( Name = "needToActivateCertificate", IsRequired = true )]
        public bool NeedToActivateCertificate { get; set; }
    }
}
