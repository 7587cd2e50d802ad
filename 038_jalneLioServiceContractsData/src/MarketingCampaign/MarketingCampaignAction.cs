using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign {
	/// <summary>
	/// Действие маркетинговой акции
	/// </summary>
	[DataContract]
    [ProtoContract]
	public class MarketingCampaignAction {
        /// <summary>
        /// Id
        /// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

        /// <summary>
        /// Id связки с акцией
        /// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
		public Guid? BindingId { get; set; }

        /// <summary>
        /// Тип
        /// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
		public string TypeName { get; set; }

        /// <summary>
        /// Настройки
        /// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
		public string Settings { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
		[DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
		public string Description { get; set; }

		/// <summary>
		///     Название
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoMember(6, IsRequired = false)]
		public string Name { get; set; }

		/// <summary>
		///     Раздел.
		/// </summary>
		[DataMember(IsRequired = false)]
        [ProtoMember(7, IsRequired = false)]
		public ActionConditionSection Section { get; set; }

		/// <summary>
		///     Есть ли предупреждения.
		/// </summary>
		[DataMember(Name = "anyWarnings", IsRequired = false)]
        [ProtoMember(8, IsRequired = false)]
		public bool AnyWarnings { get; set; }
	}
}
