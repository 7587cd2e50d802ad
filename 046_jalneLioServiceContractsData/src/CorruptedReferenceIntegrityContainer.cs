using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	/// <summary>
	/// Contains lists of <see cref="CorruptedReferenceIntegrityInfo"/>. Lists represents entities, who will not contain at least one referent record in entity 'CorruptedReferenceIntegrityInfo', or represents flags that entities have properties, which contain incoherent values.
	/// </summary>
	[DataContract]
	public sealed class CorruptedReferenceIntegrityContainer
	{
		[DataMember(IsRequired = true)]
		public IList<CorruptedReferenceIntegrityInfo> Wallets
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public IList<CorruptedReferenceIntegrityInfo> Orders
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public IList<CorruptedReferenceIntegrityInfo> GuestCategories
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public IList<CorruptedReferenceIntegrityInfo> MagnetCards
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public IList<CorruptedReferenceIntegrityInfo> Companies
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public IList<CorruptedReferenceIntegrityInfo> Guests
		{
			get;
			set;
		}

		/// <summary>
		/// Member name is part of the wire contract as spelled; renaming it changes serialization.
		/// </summary>
		[DataMember(IsRequired = true)]
		public IList<CorruptedReferenceIntegrityInfo> OrgainzationNetworkEntities
		{
			get;
			set;
		}

		/// <summary>
		/// Boolean checks report only presence of a problem, with no count or owner.
		/// </summary>
		[DataMember(IsRequired = true)]
		public bool HasWrongAnonymousTransactions
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public bool HasTransactionsWithoutGuests
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public bool HasLastVisitedOrganizationIdToIncorrectCompany
		{
			get;
			set;
		}
	}
}
