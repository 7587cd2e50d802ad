using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	/// Описание связки маркетинговых действий и условий
	/// </summary>
	[DataContract]
    [ProtoContract]
	public class MarketingCampaignActionConditionBinding {
        /// <summary>
        /// Id
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(1, IsRequired = false)]
		public Guid Id { get; set; }

        /// <summary>
        /// Id акции
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
		public Guid MarketingCampaignId { get; set; }
        
        /// <summary>
        /// Приоритет
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
		public int Priority { get; set; }
        
        /// <summary>
        /// Останавливать дальнейшее выполнение
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
		public bool StopFurtherExecution { get; set; }

        /// <summary>
        /// Действия
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
		public List<MarketingCampaignAction> Actions { get; set; } = new List<MarketingCampaignAction>();

        /// <summary>
        /// Раздел условий
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
		public List<MarketingCampaignActionCondition> Conditions { get; set; } = new List<MarketingCampaignActionCondition>();

		/// <summary>
		///     Раздел.
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoMember(7, IsRequired = false)]
		public ActionConditionSection Section { get; set; }

        /// <summary>
        /// Serializers need this parameterless constructor to create instances. It generates no Id,
        /// so the Id comes from the incoming data or stays Guid.Empty.
        /// </summary>
        private MarketingCampaignActionConditionBinding() {
            //Не убирать, нужен для корректного формирования WCF клиента
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="marketingCampaignId">ID маркетинговой акции</param>
        public MarketingCampaignActionConditionBinding(Guid marketingCampaignId) {
            // Each binding built in code gets a fresh Id at once, so its actions and conditions
            // can refer to it through BindingId before it is stored.
            Id = Guid.NewGuid();
            MarketingCampaignId = marketingCampaignId;
        }
    }
}
