using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Coupons
{
	/// <summary>
	/// Тип допустимых символов для кода купона.
	/// </summary>
	[DataContract]
	public enum CouponSymbolsType
	{
		/// <summary>
		/// Implicit values 0 to 2 in declaration order.
		/// </summary>
		[EnumMember]
		DigitsOnly,

		[EnumMember]
		LettersOnly,

		[EnumMember]
		DigitsAndLetters
	}
}
