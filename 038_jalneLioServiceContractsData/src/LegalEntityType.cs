using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	/// <summary>
	///     Тип юридического лица
	/// </summary>
	[DataContract]
	public enum LegalEntityType : byte
	{
		/// <summary>
		/// Backed by byte; the explicit 0 and 1 set the serialized numbers.
		/// </summary>
		[EnumMember]
		Entity = 0,

		[EnumMember]
		Individual = 1
	}
}
