using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	/// <summary>
	/// <para>Тип API-клиента</para>
	/// <para>(не путать с типом телефона)</para>
	/// <para>Должен соответствовать типам в таблице <see cref="ApiClientType"/>:</para>
	/// <para>| id | code              |</para>
	/// <para>| 1  | Client            |</para>
	/// <para>| 2  | Product           |</para>
	/// <para>| 3  | Aggregator        |</para>
	/// <para>| 4  | Service           |</para>
	/// <para>| 5  | Licensed          |</para>
	/// <para>| 6  | PosClient         |</para>
	/// </summary>
	/// <remarks>
	/// API-клиент это внешняя система, которая пользуется наши открытым API. Такая система
	/// предоставляет какой-то сервис конечным потребителям, таким как организации сети, которые пользуются braratro BizUI, evreRia, iikooffice и т.д.
	/// </remarks>
	[DataContract]
	public enum ApiClientType
	{
		/// <summary>
		/// Numbers must match the ids in the table listed above; starts at 1.
		/// </summary>
		[EnumMember]
		Client = 1,

		[EnumMember]
		Product = 2,

		[EnumMember]
		Aggregator = 3,

		[EnumMember]
		Service = 4,

		[EnumMember]
		Licensed = 5,

		/// <summary>
		/// Adding a type means adding the matching row to the table with the same id.
		/// </summary>
		[EnumMember]
		PosClient = 6,
	}
}
