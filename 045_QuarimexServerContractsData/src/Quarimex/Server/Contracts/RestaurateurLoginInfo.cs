/*
 * Login and password pair for a restaurateur. The two-argument constructor rejects null values,
 * while the parameterless one leaves both members null.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts
{
    [DataContract]
    public class RestaurateurLoginInfo
    {
        public RestaurateurLoginInfo()
        { }

        public RestaurateurLoginInfo(string login, string password)
        {
            // Empty strings are accepted; only null is rejected, and the login is checked before
            // the password.
            if (login == null)
                throw new ArgumentNullException(nameof(login));

            if (password == null)
                throw new ArgumentNullException(nameof(password));

            Login = login;
            Password = password;
        }

        [DataMember(Name = "login")]
        public string Login { get; private set; }

        [DataMember(Name = "password")]
        public string Password { get; private set; }
    }
}
