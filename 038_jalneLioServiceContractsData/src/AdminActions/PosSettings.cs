using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	/// <summary>
	/// Настройки связанные с кассовым приложением
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class PosSettings
	{
		/// <summary>
		/// Имя кассы
		/// </summary>
		[ProtoMember(1)]
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Имя компа с кассой
		/// </summary>
		[ProtoMember(2)]
		[DataMember]
		public string MachineName { get; set; }

		/// <summary>
		/// Действительные настройки касс, рассчитанные по совокупно правил (организации и сети)
		/// </summary>
		[ProtoMember(3)]
		[DataMember]
		public string ActualSettings { get; set; }

		/// <summary>
		/// Текущие настройки кассы
		/// </summary>
		[ProtoMember(4)]
		[DataMember]
		public string CurrentPosSettings { get; set; }

		/// <summary>
		/// Настройки организации связаной с кассой
		/// </summary>
		[ProtoMember(5)]
		[DataMember]
		public string OrganizationSettings { get; set; }

		/// <summary>
		/// Настройки сети организации (если есть)
		/// </summary>
		[ProtoMember(6)]
		[DataMember]
		public string NetworkSettings { get; set; }

		/// <summary>
		/// Возможность редактировать настройки сети организации (если есть)
		/// </summary>
		[ProtoMember(7)]
		[DataMember]
		public bool AreNetworkOptionsAllowed { get; set; }
	}
}
