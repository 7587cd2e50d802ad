/*
 * Id-and-name pair for a legal entity. It has only the data-contract attribute and passes both
 * values to the base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
	[DataContract(Name = "legalEntityIdNameInfo")]
	[KnownType(typeof(LegalEntityIdNameInfo))]
	[KnownType(typeof(IdNameEntity))]
	public class LegalEntityIdNameInfo : IdNameEntity
	{
		protected LegalEntityIdNameInfo()
		{
		}

		public LegalEntityIdNameInfo(Guid id, string name) : base(id, name)
		{
		}
	}
}
