using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data.Guests
{
    /// <summary>
    /// A guest read from one row of an import file. Its only user, ImportedGuestRowInfo, reads no
    /// member, so none is declared.
    /// </summary>
    [DataContract(Name = "JalneLioImportGuestInfo", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class JalneLioImportGuestInfo
    {
    }
}
