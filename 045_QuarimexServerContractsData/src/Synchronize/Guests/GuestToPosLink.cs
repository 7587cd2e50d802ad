/*
 * Records a server guest id together with a flag that shows whether that guest has been reported
 * to the main server. Both members are keyed for MessagePack.
 */
using MessagePack;
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[DataContract]
	[MessagePackObject()]
	public class GuestToPosLink
	{
		public GuestToPosLink() { }

		public GuestToPosLink(Guid serverGuestId, bool isReportedToMain)
		{
			ServerGuestId = serverGuestId;
			IsReportedToMain = isReportedToMain;
		}

		[DataMember(Name = "serverGuestId")]
		[Key(0)]
		public Guid ServerGuestId { get; set; }

		[DataMember(Name = "isReportedToMain")]
		[Key(1)]
		public bool IsReportedToMain { get; set; }
	}
}
