/*
 * Credentials and client details sent to obtain an access token, with value equality so that
 * requests carrying the same details compare and hash alike. The user name and password are
 * mandatory constructor arguments, and the other client details default to null.
 */
namespace Quarimex.Pos.Contracts.Data.Requests
{
    using System.Runtime.Serialization;

    [DataContract(Name = "accessTokenRequest")]
    public sealed class AccessTokenRequest
    {
        [DataMember(Name = "userName")]
        public string UserName { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }

        [DataMember(Name = "terminalId")]
        public string TerminalId { get; set; }

        [DataMember(Name = "clientProtocol")]
        public string ClientProtocol { get; set; }

        [DataMember(Name = "clientType")]
        public string ClientType { get; set; }

        [DataMember(Name = "machineName")]
        public string MachineName { get; set; }

        [DataMember(Name = "rmsVersion")]
        public string RmsVersion { get; set; }

        public AccessTokenRequest(string userName,
            string password,
            string terminalId = null,
            string clientProtocol = null,
            string clientType = null,
            string machineName = null,
            string rmsVersion = null)
        {
            UserName = userName;
            Password = password;
            TerminalId = terminalId;
            ClientProtocol = clientProtocol;
            ClientType = clientType;
            MachineName = machineName;
            RmsVersion = rmsVersion;
        }

        /// <summary>
        /// Compares every field except ClientType with ordinal string equality, so requests that
        /// differ only in client type are equal. GetHashCode also leaves ClientType out, which
        /// keeps the two consistent.
        /// </summary>
        private bool Equals(AccessTokenRequest other)
        {
            return UserName == other.UserName &&
                   Password == other.Password &&
                   TerminalId == other.TerminalId &&
                   ClientProtocol == other.ClientProtocol &&
                   MachineName == other.MachineName &&
                   RmsVersion == other.RmsVersion;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            // The as cast yields null for both a null argument and an object of another type, so
            // no separate null check is needed.
            var other = obj as AccessTokenRequest;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null field contributes 0, and each step multiplies the running hash by 397
                // before XOR-ing in the next field, so field order matters. With only UserName
                // set, the result is the user name's hash times 397 to the fifth power, wrapping
                // silently inside unchecked.
                var hashCode = UserName?.GetHashCode() ?? 0;
                hashCode = (hashCode * 397) ^ (Password?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (TerminalId?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (ClientProtocol?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (MachineName?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (RmsVersion?.GetHashCode() ?? 0);
                return hashCode;
            }
        }

        /// <summary>
        /// object.Equals handles a null on either side before calling the override, so two nulls
        /// compare equal.
        /// </summary>
        public static bool operator ==(AccessTokenRequest left, AccessTokenRequest right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AccessTokenRequest left, AccessTokenRequest right)
        {
            return !Equals(left, right);
        }
    }
}
