/*
 * Carries a user name and password hash pair, which can be serialized either as a data contract or
 * as a MessagePack array keyed by index.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings
{
	[DataContract]
	[MessagePackObject(false)]
	public class ApiClientLoginEntry
	{
		public ApiClientLoginEntry(string userName, string passwordHash)
		{
			// Null values are rejected here, while the parameterless constructor skips this check
			// so serializers can fill the object.
			UserName = userName ?? throw new ArgumentNullException(nameof(userName));
			PasswordHash = passwordHash ?? throw new ArgumentNullException(nameof(passwordHash));
		}

		public ApiClientLoginEntry()
		{
		}

		[DataMember(Name = "userName", IsRequired = true)]
		[Key(0)]
		public string UserName { get; protected set; }

		[DataMember(Name = "passwordHash", IsRequired = true)]
		[Key(1)]
		public string PasswordHash { get; protected set; }
	}
}
