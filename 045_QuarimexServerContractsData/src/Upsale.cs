using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	/// <summary>
	/// Описывает предложения Upsale
	/// </summary>
	[DataContract( Name = "upsale" )]
	public sealed class Upsale
	{
		/// <summary>
		/// ID первоначального действия, которое вызвало префикцию
		/// </summary>
		[DataMember( Name = "sourceActionId", IsRequired = true )]
		public System.Guid SourceActionId { get; set; }

		/// <summary>
		/// Текст предложения
		/// </summary>
		[DataMember( Name = "suggestionText", IsRequired = true )]
		public string SuggestionText { get; set; }

		/// <summary>
		/// Коды блюд, которые можно добавить (отсортированы по приоритету)
		/// </summary>
		[DataMember( Name = "productCodes", IsRequired = true )]
		public string[] ProductCodes { get; set; }
	}
}
