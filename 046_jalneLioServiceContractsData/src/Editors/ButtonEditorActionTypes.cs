/*
 * The three requests a button editor can send, each asking for a preview or for template fields.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Editors
{
    [DataContract]
    public enum ButtonEditorActionTypes
    {
        [EnumMember]
        GetChequePreview = 0,

        [EnumMember]
        GetTemplateModelFields = 1,

        [EnumMember]
        GetTemplatePreview = 2
    }
}
