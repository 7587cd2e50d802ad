using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using jalneLio.Common.Enums;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	/// <summary>
	/// Shared by DataContract (JSON names) and MessagePack (integer keys); keys 0..17 must keep
	/// their numbers, and removed fields use IgnoreMember so their keys are not reused.
	/// </summary>
	[DataContract]
	[MessagePack.MessagePackObject()]
	public class Guest
	{
		public Guest()
		{
		}

		/// <summary>
		/// Guest known only by its terminal id; MainServerId stays null until bound.
		/// </summary>
		public static Guest CreateGuestFromPos(Guid id, string phone)
		{
			return new Guest { PosId = id, Phone = phone };
		}

		/// <summary>
		/// Guest known only by its main server id; PosId stays null until a terminal links it.
		/// </summary>
		public static Guest CreateGuestFromMain(Guid loginEntryId, string phone)
		{
			return new Guest { MainServerId = loginEntryId, Phone = phone };
		}

		[DataMember(Name = "mainServerId")]
		[Key(0)]
		public Guid? MainServerId { get; set; }

		[DataMember(Name = "posId")]
		[Key(1)]
		public Guid? PosId { get; set; }

		/// <summary>
		///   First name.
		/// </summary>
		[DataMember(Name = "name")]
		[Key(2)]
		public string Name { get; set; }

		/// <summary>
		///   Last name.
		/// </summary>
		[DataMember(Name = "lastName")]
		[Key(3)]
		public string LastName { get; set; }

		[DataMember(Name = "phone")]
		[Key(4)]
		public string Phone { get; set; }

		[DataMember(Name = "email")]
		[Key(5)]
		public string Email { get; set; }

		[DataMember(Name = "comment")]
		[Key(6)]
		public string Comment { get; set; }

		/// <summary>
		///   Данный атрибут содержит слишком много данных. Его достаточно передавать только через BirthdayString.
		///   Он не может содержать дату со временем т.к. мы приводит ее к braratro времени.
		///   Гость, указавший ее где-то за границей, не получит своих поздровлений со смещением часового пояса.
		/// </summary>
		[DataMember(Name = "birthday")]
		[Obsolete(
			"Во избежание искажений данных из-за разных часовых поясов, передаем дату рождения без времени, строкой в BirthdayString.")]
		[IgnoreMember]
		public DateTime? Birthday { get; set; }

		[DataMember(Name = "birthdayString", IsRequired = false)]
		[Key(7)]
		public string BirthdayString { get; set; }


		/// <summary>
		/// No DataMember here: contract serializers carry the date through RegisteredDateString
		/// under "registeredDate", while MessagePack also writes it natively at key 8.
		/// </summary>
		[Key(8)]
		public DateTime? RegisteredDate { get; set; }


		/// <summary>
		/// Private yet serialized under both schemes; the setter writes back into RegisteredDate,
		/// so a null or unparsable string leaves it as the parser returns.
		/// </summary>
		[DataMember(Name = "registeredDate", IsRequired = false)]
		[Key(9)]
		private string RegisteredDateString
		{
			get
			{
				return Brarovo.Framework.Common.DateTimeUtils.Parse(RegisteredDate);
			}
			set
			{
				RegisteredDate = Brarovo.Framework.Common.DateTimeUtils.ParseNullableDateTime(value);
			}
		}

		[DataMember(Name = "sex")]
		[Key(10)]
		public Sex Sex { get; set; }

		/// <summary>
		///   Категории гостя. Обратная совместимость: для новых POS передается пустой массив,
		///   в category_bindings приходят связи.
		/// </summary>
		[DataMember(Name = "guestCategories")]
		[Obsolete(
			"Привязки к категориям передаем отдельно для новых посов: BatchedSynchronizeResponse.CategoryBindings")]
		[IgnoreMember]
		public Guid[] GuestCategories { get; set; }

		/// <summary>
		///   Бонусный баланс.
		/// </summary>
		[DataMember(Name = "bonusBalance")]
		[Key(11)]
		public decimal BonusBalance { get; set; }

		/// <summary>
		///   Бонусные балансы по кошелькам гостя.
		/// </summary>
		[DataMember(Name = "wallets")]
		[Key(12)]
		public UserWallet[] Wallets { get; set; }

		/// <summary>
		///   Идентификатор гостя для интеграции с Findface.
		/// </summary>
		[DataMember(Name = "findFaceId")]
		[Key(13)]
		public string FindFaceId { get; set; }

		/// <summary>
		///    Привязбка к гостю, который привел данного гостя.
		/// </summary>
		[DataMember(Name = "referrerId")]
		[Key(14)]
		public Guid? ReferrerId { get; set; }

		/// <summary>
		/// Deletion travels as a flag so receivers can drop the guest rather than never hearing of
		/// it.
		/// </summary>
		[DataMember(Name = "isDeleted")]
		[Key(15)]
		public bool IsDeleted { get; set; }

		[DataMember(Name = "terminalId")]
		[Key(16)]
		public string TerminalId { get; set; }

		[DataMember(Name = "consentStatus")]
		[Key(17)]
		public PersonalDataConsentStatus ConsentStatus { get; set; }
	}
}
