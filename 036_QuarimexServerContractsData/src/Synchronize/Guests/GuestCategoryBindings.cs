using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    /// <summary>
    /// This class is filled for old POS'es v&lt;40 which expect the mapping of guest to all not deleted guest categories
    /// </summary>
    [Obsolete("This class is filled for old POS'es v<40 which expect the mapping of guest to all not deleted guest categories")]
    [DataContract]
    public class GuestCategoryBindings
    {
        /// <summary>
        /// The array is stored as given and is not copied. It should list every non-deleted
        /// category of the guest, because old terminals replace the whole mapping.
        /// </summary>
        public GuestCategoryBindings(Guid guestId, Guid[] categoryIds)
        {
            GuestId = guestId;
            CategoryIds = categoryIds;
        }

        [DataMember(Name = "guestId", IsRequired = true)]
        public Guid GuestId { get; set; }

        [DataMember(Name = "categoryIds", IsRequired = true)]
        public Guid[] CategoryIds { get; set; }
    }
}
