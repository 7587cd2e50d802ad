using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	/// <summary>
	/// Contains three lists of <see cref="CorruptedCounterInfo"/>. Lists represents entities, who will not contain at least one referent record in entity 'CorruptedCounterInfo'.
	/// </summary>
	[DataContract]
	public sealed class CorruptedCountersContainer
	{
		/// <summary>
		/// The three lists are independent; nothing here keeps them non-null.
		/// </summary>
		[DataMember(IsRequired = true)]
		public IList<CorruptedCounterInfo> OrderSum
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public IList<CorruptedCounterInfo> PayFromWallet
		{
			get;
			set;
		}

		[DataMember(IsRequired = true)]
		public IList<CorruptedCounterInfo> RefillWalletFromOrder
		{
			get;
			set;
		}
	}
}
