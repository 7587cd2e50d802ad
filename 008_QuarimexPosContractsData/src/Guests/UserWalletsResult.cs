/*
 * Result pairing user data with that user's wallets; the setters are private, so only the
 * constructor or the serializer fills them.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    [DataContract(Name = "userWalletsResult")]
    public sealed class UserWalletsResult
    {
        private UserWalletsResult() { }

        public UserWalletsResult(UserData userData, IEnumerable<UserWallet> userWallets)
        {
            UserData = userData;
            // ToArray copies the sequence into a new array, so later changes to the source are not
            // seen. A null sequence throws ArgumentNullException.
            UserWallets = userWallets.ToArray();
        }

        [DataMember(Name = "userData")]
        public UserData UserData { get; private set; }

        [DataMember(Name = "userWallets")]
        public UserWallet[] UserWallets { get; private set; }

        public override string ToString()
        {
            return string.Format("User: {0}; Wallets: [{1}]", UserData, string.Join("; ", UserWallets.Select(uw => uw)));
        }
    }
}
