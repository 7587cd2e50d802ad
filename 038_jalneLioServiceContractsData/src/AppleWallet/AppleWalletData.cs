/*
 * Groups a wallet program, its organization, a Google Pay flag, a culture name and wallet form
 * settings into one required-field contract. Every member uses the same order for its protobuf tag
 * and its data contract position.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
	[ProtoContract]
	[DataContract]
	public class AppleWalletData
	{
		[DataMember( Name = "appleWalletProgram", IsRequired = true )]
		[ProtoMember( 1, IsRequired = true )]
		public AppleWalletProgram AppleWalletProgram { get; set; }

		[DataMember( Name = "organization", IsRequired = true )]
		[ProtoMember( 2, IsRequired = true )]
		public Organization Organization { get; set; }

		/// <summary>
		/// Required with tag 3, so protobuf writes the flag even when it is false.
		/// </summary>
		[DataMember(Name = "isUsedGooglePay", IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public bool IsUsedGooglePay { get; set; }


		/// <summary>
		/// Required in both contracts, but nothing here stops a null string from being assigned.
		/// </summary>
		[DataMember(Name = "patternOrganizationCultureName", IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public string PatternOrganizationCultureName { get; set; }


		[DataMember(Name = "braratroWalletFormSettings", IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public BraratroWalletFormSettings BraratroWalletFormSettings { get; set; }
	}
}
