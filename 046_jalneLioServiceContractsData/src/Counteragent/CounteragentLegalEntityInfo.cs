using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Counteragent
{
	/// <summary>
	/// The setters are private. The constructor fills them in code, and DataContractSerializer
	/// still fills them when reading.
	/// </summary>
	[DataContract]
	public class CounteragentLegalEntityInfo
	{
		private CounteragentLegalEntityInfo()
		{
		}

		/// <summary>
		/// Only Id and Name are required on the wire. Address, email and phone may be absent, and
		/// then they read as null.
		/// </summary>
		public CounteragentLegalEntityInfo(
			Guid id,
			string name,
			string address,
			string email,
			string phone)
		{
			Id = id;
			Name = name;
			Address = address;
			Email = email;
			Phone = phone;
		}

		/// <summary>
		/// Возвращает идентификатор юридического лица.
		/// </summary>
		[DataMember(IsRequired = true)]
		public Guid Id { get; private set; }

		/// <summary>
		/// Возвращает наименование юридического лица.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string Name { get; private set; }

		/// <summary>
		/// Возвращает адрес юридического лица.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Address { get; private set; }

		/// <summary>
		/// Возвращает email юридического лица.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Email { get; private set; }

		/// <summary>
		/// Возвращает телефон юридического лица.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Phone { get; private set; }
	}
}
