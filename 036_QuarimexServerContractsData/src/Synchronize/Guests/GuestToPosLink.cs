/*
 * Pairs a server guest id with a flag telling whether the link has been reported to the main
 * server, serializable as a data contract and with MessagePack keys 0 and 1.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
    [DataContract]
    [MessagePackObject]
    public class GuestToPosLink
    {
        public GuestToPosLink()
        {
        }

        public GuestToPosLink(Guid serverGuestId, bool isReportedToMain)
        {
            ServerGuestId = serverGuestId;
            IsReportedToMain = isReportedToMain;
        }

        [MessagePack.Key(0)]
        [DataMember(Name = "serverGuestId")]
        public Guid ServerGuestId { get; set; }

        [MessagePack.Key(1)]
        [DataMember(Name = "isReportedToMain")]
        public bool IsReportedToMain { get; set; }
    }
}
