using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Common
{
	/// <summary>
	/// Элемент группировки табличных данных
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class GroupElement
	{
		/// <summary>
		/// Имя свойства для группировки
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
		/// Порядок сортировки
		/// </summary>
		[DataMember(Name = "ascending", IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public bool Ascending { get; set; }

		/// <summary>
		/// Название для отображения в UI.
		/// </summary>
		public string UiMemberName => UiMember ?? Member;

		/// <summary>
		/// LogParams builds the "g_" group labels from this text.
		/// </summary>
		public override string ToString()
		{
			return Member;
		}
	}
}
