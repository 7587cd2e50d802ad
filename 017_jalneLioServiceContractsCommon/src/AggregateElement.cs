using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Common
{
	/// <summary>
	/// Элемент агрегации табличных данных.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class AggregateElement
	{
		/// <summary>
		/// Имя свойства для агрегации.
		/// </summary>
		[DataMember(Name = "member", IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public string Member { get; set; }

		/// <summary>
		/// Имя свойства для отображения в пользовательском интерфейсе, если отличается от основного.
		/// </summary>
		[DataMember(Name = "uiMember", IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string UiMember { get; set; }

		/// <summary>
		/// Функция для агрегации.
		/// </summary>
		[DataMember(Name = "function", IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public AggregateFunction Function { get; set; }

		/// <summary>
		/// Название для отображения в UI.
		/// </summary>
		public string UiMemberName => UiMember ?? Member;
	}
}
