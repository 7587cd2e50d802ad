using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Each role is one bit, so roles combine: Users | BraratroSupport is 0x9. The next free bit is
    /// 0x20.
    /// </summary>
    [DataContract]
    [Flags]
    public enum DaldeZaGlobalRoles
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None = 0x00,

        /// <summary>
        /// User
        /// </summary>
        [EnumMember]
        Users = 0x1,
        
        /// <summary>
        /// Braratro global operators
        /// </summary>
        [EnumMember]
        BraratroOperators = 0x2,

        /// <summary>
        /// Braratro global admins
        /// </summary>
        [EnumMember]
        BraratroAdmins = 0x4,

        /// <summary>
        /// Braratro global support
        /// </summary>
        [EnumMember]
        BraratroSupport = 0x8,

		[EnumMember]
		BraratroBetaTesters = 0x10
    }
}
