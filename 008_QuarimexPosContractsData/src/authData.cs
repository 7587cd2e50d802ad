/*
 * Pairs a credential with a user search scope and gives the pair value equality, so two instances
 * with the same values compare and hash alike.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "authData")]
    public sealed class AuthData
    {
        public AuthData(string credential, UserSearchScope searchScope)
        {
            this.Credential = credential;
            this.SearchScope = searchScope;
        }

        [DataMember(Name = "credential")]
        public string Credential { get; set; }

        [DataMember(Name = "searchScope")]
        public UserSearchScope SearchScope { get; set; }

        private bool Equals(AuthData other)
        {
            // string.Equals here is ordinal and case-sensitive, and two null credentials count as
            // equal.
            return string.Equals(this.Credential, other.Credential) && this.SearchScope == other.SearchScope;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is AuthData authData && this.Equals(authData);
        }

        public override int GetHashCode()
        {
            // Follows Equals: a null credential hashes as 0, and that value is multiplied by 397
            // and XORed with the scope's integer value.
            return ((this.Credential != null ? this.Credential.GetHashCode() : 0) * 397) ^ (int)this.SearchScope;
        }

        /// <summary>
        /// Returns a masked representation; the credential itself is never included.
        /// </summary>
        public override string ToString() => "***" + " (" + this.SearchScope + ")";
    }
}
