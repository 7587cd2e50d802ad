/*
 * Summary of a guest import: a message, the text for bad rows, the total and error counts, and the
 * elapsed time as a string.
 */
using S = System.Runtime.Serialization;

using ProtoBuf;

using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Front.Data.Guests
{
    /// <summary>
    /// Both DataContract and ProtoContract apply, so the type serializes either way, and protobuf
    /// fields 1 to 5 identify members on the wire.
    /// </summary>
    [S.DataContract]
    [ProtoContract]
    public class BaseImportResult
    {
        [S.DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public string ImportMessage { get; set; }

        [S.DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string BadRowsWithMessage { get; set; }

        [S.DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public int Total { get; set; }

        [S.DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public int ErrorsCount { get; set; }

        [S.DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public string ElapsedTime { get; set; }
    }
}
