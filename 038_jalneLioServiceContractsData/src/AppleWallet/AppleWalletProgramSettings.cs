using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	/// <summary>
	/// Настройки программы лояльности Apple Wallet
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class AppleWalletProgramSettings
	{
		/// <summary>
		/// Коллекция доступных штрихкодов
		/// </summary>
		[DataMember(Name = "barcodes", IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public IList<AppleWalletBarcode> Barcodes { get; protected set; } = new List<AppleWalletBarcode>();

		/// <summary>
		/// Коллекция доступных полей в wallet-карте
		/// </summary>
		[DataMember(Name = "fields", IsRequired = true)]
		[ProtoMember(9, IsRequired = true)]
		public IList<AppleWalletField> Fields { get; protected set; } = new List<AppleWalletField>();

		/// <summary>
		/// Коллекция доступных локаций для отображения карты
		/// </summary>
		[DataMember(Name = "locations", IsRequired = true)]
		[ProtoMember(11, IsRequired = true)]
		public IList<AppleWalletLocation> Locations { get; protected set; } = new List<AppleWalletLocation>();

		/// <summary>
		/// Serializers use this parameterless constructor. The three collections start empty, and
		/// every string is left null.
		/// </summary>
		private AppleWalletProgramSettings()
		{
		}

		/// <summary>
		/// Stores the three arrays as the backing lists. Arrays are fixed-size, so Add or Remove on
		/// Barcodes, Fields or Locations throws NotSupportedException for an instance built here.
		/// </summary>
		public AppleWalletProgramSettings(
			string organizationName,
			string description,
			string logoText,
			string balanceChangedTemplate,
			AppleWalletBarcode[] barcodes,
			string backgroundColor,
			string foregroundColor,
			string labelColor,
			AppleWalletField[] fields,
			AndroidPassType androidPassType,
			AppleWalletLocation[] locations,
			string phoneNumberFormat,
			string defaultPhoneNumberFormat,
			string consentPersonalDataUrl,
			string policyPersonalDataUrl
		)
		{
			OrganizationName = organizationName;
			Description = description;
			LogoText = logoText;
			BalanceChangedTemplate = balanceChangedTemplate;
			// A null array makes Barcodes null, replacing the initializer's empty list. The same
			// holds for Fields and Locations.
			Barcodes = barcodes;
			BackgroundColor = backgroundColor;
			ForegroundColor = foregroundColor;
			LabelColor = labelColor;
			Fields = fields;
			AndroidPassType = androidPassType;
			Locations = locations;
			PhoneNumberFormat = phoneNumberFormat;
			DefaultPhoneNumberFormat = defaultPhoneNumberFormat;
			ConsentPersonalDataUrl = consentPersonalDataUrl;
			PolicyPersonalDataUrl = policyPersonalDataUrl;
		}

		/// <summary>
		/// Имя организации
		/// </summary>
		[DataMember(Name = "organizationName", IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public string OrganizationName { get; internal set; }

		/// <summary>
		/// Описание
		/// </summary>
		[DataMember(Name = "description", IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Description { get; protected set; }

		/// <summary>
		/// Заголовок для поля с логотипом
		/// </summary>
		[DataMember(Name = "logoText", IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public string LogoText { get; protected set; }

		/// <summary>
		/// Шаблон пуш-уведомления при изменении баланса в карте
		/// </summary>
		[DataMember(Name = "balanceChangedTemplate", IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public string BalanceChangedTemplate { get; protected set; }

		/// <summary>
		/// Цвет для фона карты
		/// </summary>
		[DataMember(Name = "backgroundColor", IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
		public string BackgroundColor { get; protected set; }

		/// <summary>
		/// Цвет для текста карты
		/// </summary>
		[DataMember(Name = "foregroundColor", IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
		public string ForegroundColor { get; protected set; }

		/// <summary>
		/// Цвет для текста на метках карты
		/// </summary>
		[DataMember(Name = "labelColor", IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public string LabelColor { get; protected set; }

		/// <summary>
		/// Тип карты, которую следует создавать для платформы Android
		/// </summary>
		[DataMember(Name = "androidPassType", IsRequired = true)]
		[ProtoMember(10, IsRequired = true)]
		public AndroidPassType AndroidPassType { get; protected set; }

		/// <summary>
		/// Формат номеров телефонов, используемый в приложении
		/// </summary>
		[DataMember(Name = "phoneNumberFormat")]
		[ProtoMember(12)]
		public string PhoneNumberFormat { get; protected set; }

		/// <summary>
		/// Формат номеров телефонов по умолчанию, используемый в приложении
		/// </summary>
		[DataMember(Name = "defaultPhoneNumberFormat")]
		[ProtoMember(13)]
		public string DefaultPhoneNumberFormat { get; protected set; }

		/// <summary>
		/// Ссылка на документ 'Согласие на обработку персональных данных', отображаемый в приложении
		/// </summary>
		[DataMember(Name = "consentPersonalDataUrl")]
		[ProtoMember(14)]
		public string ConsentPersonalDataUrl { get; protected set; }

		/// <summary>
		/// Ссылка на документ 'Политика обработки персональных данных', отображаемый в приложении
		/// </summary>
		[DataMember(Name = "policyPersonalDataUrl")]
		[ProtoMember(15)]
		public string PolicyPersonalDataUrl { get; protected set; }

		/// <summary>
		/// Возвращает объект настроек для создания по умолчанию
		/// </summary>
		public static AppleWalletProgramSettings GetDefault(string defaultPhoneNumberFormats)
		{
			// Only DefaultPhoneNumberFormat is set. Every required string stays null,
			// AndroidPassType keeps its zero value, and the collections stay empty.
			return new AppleWalletProgramSettings()
			{
				DefaultPhoneNumberFormat = defaultPhoneNumberFormats
			};
		}
	}
}
