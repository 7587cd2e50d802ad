/*
 * Request to change a user's password, identified by email, with an optional request id,
 * serializable as a data contract and as protobuf.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Accounts
{
	[DataContract]
	[ProtoContract]
	public class ChangeUserPasswordRequest
	{
		/// <summary>
		/// Private parameterless constructor for serializers; callers must use a constructor that
		/// takes an email.
		/// </summary>
		private ChangeUserPasswordRequest()
		{
		}

		public ChangeUserPasswordRequest(string email)
		{
			Email = email;
		}

		/// <summary>
		/// Chains to the email constructor first, then sets RequestId; the single-argument form
		/// leaves RequestId null.
		/// </summary>
		public ChangeUserPasswordRequest(string email, Guid requestId)
			: this(email)
		{
			RequestId = requestId;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid? RequestId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Email { get; set; }

		/// <summary>
		/// Has no DataMember attribute, so only the protobuf path carries it and a data contract
		/// round trip drops it.
		/// </summary>
		[ProtoMember(3, IsRequired = false)]
		public ReasonNotToChangeUserPassword? ReasonNotToChange { get; set; }

		/// <summary>
		/// A null RequestId prints nothing after "id:".
		/// </summary>
		public override string ToString()
		{
			return $"id:{RequestId}, email:{Email}";
		}
	}
}
