/*
 * Actions that an editor button can request, as data-contract members; the values are implicit, so
 * reordering the members changes their numbers.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Editors
{
	[DataContract]
	public enum ButtonEditorActionTypes
	{
		[EnumMember]
		GetChequePreview,

		[EnumMember]
		GetTemplateModelFields,

		/// <summary>Получение предпросмотра HTML-шаблона.</summary>
		[EnumMember]
		GetTemplatePreview
	}
}
