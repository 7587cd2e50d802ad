/*
 * Read-only persisted API client account: identity, revision, state and type, an optional
 * application, company and owner, and credentials held as a password hash and a string key.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Also exposes read-only logical deletion through ILogicallyDeletableReadonly.
	/// </summary>
	public interface IApiClientLoginEntry : ILogicallyDeletableReadonly
	{
		Guid Id { get; }

		long Revision { get; }

		ApiClientState ApiClientState { get; }

		ApiClientType ApiClientType { get; }

		Guid? ApplicationId { get; }

		string BlockReason { get; }

		string Comment { get; }

		short? CompanyId { get; }

		string DisplayName { get; }

		string Licenses { get; }

		Guid? OwnerId { get; }

		string PasswordHash { get; }

		string StringKey { get; }

		string UserName { get; }
	}
}
