/*
 * Carries one API client login, a user name and a password hash, with the same two fields exposed
 * to the data-contract serializer by name and to MessagePack by array position 0 and 1.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[DataContract, MessagePackObject]
	public class ApiClientLoginEntry
	{
		public ApiClientLoginEntry()
		{
		}

		/// <summary>
		/// Throws ArgumentNullException for either null argument; the empty constructor exists for
		/// deserializers and leaves both properties null.
		/// </summary>
		public ApiClientLoginEntry(string userName, string passwordHash)
		{
			UserName = userName ?? throw new ArgumentNullException(nameof(userName));
			PasswordHash = passwordHash ?? throw new ArgumentNullException(nameof(passwordHash));
		}

		[Key(0)]
		[DataMember(Name = "userName", IsRequired = true)]
		public string UserName { get; protected set; }

		[Key(1)]
		[DataMember(Name = "passwordHash", IsRequired = true)]
		public string PasswordHash { get; protected set; }

	}
}
