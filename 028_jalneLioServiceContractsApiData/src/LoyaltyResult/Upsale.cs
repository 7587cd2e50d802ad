/*
 * Upsale suggestion tied to the action that produced it, with the text to show and the product
 * codes it suggests.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class Upsale
	{
		public Upsale(
			Guid sourceActionId,
			string suggestionText,
			string[] productCodes)
		{
			SourceActionId = sourceActionId;
			// Only the suggestion text is null-checked; productCodes may be null.
			SuggestionText = suggestionText ?? throw new ArgumentNullException(nameof(suggestionText));
			ProductCodes = productCodes;
		}

		[DataMember(Name = "sourceActionId")]
		public Guid SourceActionId { get; private set; }

		[DataMember(Name = "suggestionText")]
		public string SuggestionText { get; private set; }

		[DataMember(Name = "productCodes")]
		public string[] ProductCodes { get; private set; }
	}
}
