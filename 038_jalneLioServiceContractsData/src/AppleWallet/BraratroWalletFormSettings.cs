using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	/// <summary>
	/// Содержит настройки для регистрации
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class BraratroWalletFormSettings
	{
		/// <summary>
		/// Маска обязательных полей формы регистрации
		/// </summary>
		[DataMember(Name = "formRequiredFields", IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public BraratroWalletFormRequiredFieldsMask FormRequiredFieldsMask { get; set; }
	}
}
