/*
 * States of a card-issue request, serialized by name, with implicit values Verification 0,
 * Rejected 1 and Issued 2.
 */
namespace jalneLio.Service.Contracts.Data
{
	[System.Runtime.Serialization.DataContract]
	public enum CardsIssueRequestStatus
	{
		[System.Runtime.Serialization.EnumMember]Verification,
		[System.Runtime.Serialization.EnumMember]Rejected,
		[System.Runtime.Serialization.EnumMember]Issued,
	}
}
