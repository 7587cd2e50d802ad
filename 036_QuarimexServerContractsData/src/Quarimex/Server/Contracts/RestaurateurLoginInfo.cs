/*
 * Login and password pair. The two-argument constructor rejects null for either value, while the
 * parameterless one leaves both null for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts
{
    [DataContract]
    public class RestaurateurLoginInfo
    {
        public RestaurateurLoginInfo()
        {
        }

        public RestaurateurLoginInfo(string login, string password)
        {
            // Only null is rejected; empty strings pass.
            if (login == null)
            {
                throw new ArgumentNullException("login");
            }
            if (password == null)
            {
                throw new ArgumentNullException("password");
            }

            Login = login;
            Password = password;
        }

        [DataMember(Name = "login")]
        public string Login { get; private set; }

        [DataMember(Name = "password")]
        public string Password { get; private set; }
    }
}
