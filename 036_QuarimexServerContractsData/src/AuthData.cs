/*
 * Request data carrying a credential and a user search scope, alongside a correlation id.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize;

namespace Quarimex.Server.Contracts.Data
{
	
	[DataContract(Name = "authData")]
	public sealed class AuthData : BaseCorrelationIdRequest
	{
		
		[DataMember(Name = "credential")]
		public string Credential { get; set; }

		
		[DataMember(Name = "searchScope")]
		public UserSearchScope SearchScope { get; set; }

		/// <summary>
		/// Redeclared so that the correlation id is a required serialized member.
		/// </summary>
		[DataMember(Name = "correlationId", IsRequired = true)]
		public override Guid CorrelationId { get; protected set; }
	}
}
