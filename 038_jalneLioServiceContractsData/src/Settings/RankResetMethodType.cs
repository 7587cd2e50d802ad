using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Settings
{
	/// <summary>
	/// Способы сброса рангов.
	/// </summary>
	[DataContract]
	public enum RankResetMethodType
	{
		/// <summary>
		/// На первый.
		/// </summary>
		[EnumMember]
		ToFirst = 0,

		/// <summary>
		/// На предыдущий.
		/// </summary>
		[EnumMember]
		ToPrevious = 1
	}
}
