/*
 * Response from the server to a POS, serializable both as a data contract and with MessagePack.
 * The factory methods build error, text-body, binary-body and maintenance responses; all except
 * maintenance set the obsolete IsError flag alongside Status and ErrorDetails. The nested
 * formatter writes and reads the MessagePack form as a four-element array of ErrorText, BodyRaw,
 * Status and ErrorDetails, matching the Key indexes. Body, IsError and Exception are therefore
 * left out of that form.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Internal;

namespace Quarimex.Server.Contracts
{
    [DataContract]
    [MessagePackObject]
    public sealed class ServerToPOSResponse
    {
        /// <summary>
        /// Still part of the data contract but ignored by MessagePack, so MessagePack readers have
        /// only Status.
        /// </summary>
        [Obsolete("Use Status instead")]
        [IgnoreMember]
        [DataMember(Name = "isError", IsRequired = true)]
        public bool IsError { get; protected set; }

        [Key(0)]
        [DataMember(Name = "errorText", IsRequired = true)]
        public string ErrorText { get; protected set; }

        /// <summary>
        /// Text body set by CreateResult(string). MessagePack ignores it, so a text-only response
        /// has a null BodyRaw in that form.
        /// </summary>
        [IgnoreMember]
        [DataMember(Name = "body")]
        public string Body { get; protected set; }

        [Key(1)]
        [DataMember(Name = "bodyRaw")]
        public byte[] BodyRaw { get; protected set; }

        [Key(2)]
        [DataMember(Name = "status")]
        public ResponseStatus Status { get; protected set; }

        [Key(3)]
        [DataMember(Name = "errorDetails")]
        public ErrorDetails ErrorDetails { get; set; }

        /// <summary>
        /// Has no DataMember attribute and is ignored by MessagePack, so neither serialization form
        /// carries it.
        /// </summary>
        [IgnoreMember]
        public Exception Exception { get; protected set; }

        public ServerToPOSResponse() // for JSON deserialization
        { }

        /// <summary>
        /// Sets both the obsolete IsError flag and Status, so readers of either member see a
        /// failure. The exception stays attached only to the in-memory object.
        /// </summary>
        public static ServerToPOSResponse CreateErrorResult(string errorText, Exception ex = null)
        {
            return new ServerToPOSResponse()
            {
                IsError = true,
                ErrorText = errorText,
                Exception = ex,
                Status = ResponseStatus.Error,
                ErrorDetails = ErrorDetails.GeneralError
            };
        }

        /// <summary>
        /// Text result: Body is set but BodyRaw stays null, so over MessagePack this response
        /// carries no body.
        /// </summary>
        public static ServerToPOSResponse CreateResult(string body)
        {
            return new ServerToPOSResponse()
            {
                IsError = false,
                Body = body,
                Status = ResponseStatus.Ok,
                ErrorDetails = ErrorDetails.None
            };
        }

        /// <summary>
        /// Binary result; BodyRaw is the second element of the MessagePack array.
        /// </summary>
        public static ServerToPOSResponse CreateResult(byte[] body)
        {
            return new ServerToPOSResponse()
            {
                IsError = false,
                BodyRaw = body,
                Status = ResponseStatus.Ok,
                ErrorDetails = ErrorDetails.None
            };
        }

        /// <summary>
        /// Only Status is set: IsError stays false, ErrorText and both bodies stay null, and
        /// ErrorDetails keeps its default value.
        /// </summary>
        public static ServerToPOSResponse CreateMaintenance()
        {
            return new ServerToPOSResponse()
            {
                Status = ResponseStatus.Maintenance
            };
        }

        /// <summary>
        /// Formatter whose array order must match the Key attributes: 0 ErrorText, 1 BodyRaw, 2
        /// Status, 3 ErrorDetails.
        /// </summary>
        internal sealed class ServerToPOSResponseFormatter : IMessagePackFormatter<ServerToPOSResponse>
        {
            public void Serialize(ref MessagePackWriter writer, ServerToPOSResponse value, MessagePackSerializerOptions options)
            {
                // A null response is written as MessagePack nil, which Deserialize turns back into
                // null.
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                // The header count must equal the number of writes that follow; adding a member
                // means changing both this count and the reader's switch.
                writer.WriteArrayHeader(4);
                resolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ErrorText, options);
                // BodyRaw is written directly as binary, and MessagePackWriter writes a null array
                // as nil.
                writer.Write(value.BodyRaw);
                resolver.GetFormatterWithVerify<ResponseStatus>().Serialize(ref writer, value.Status, options);
                resolver.GetFormatterWithVerify<ErrorDetails>().Serialize(ref writer, value.ErrorDetails, options);
            }

            public ServerToPOSResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // DepthStep counts this nesting level against the configured maximum depth; the
                // matching decrement comes at the end of Deserialize.
                options.Security.DepthStep(ref reader);
                IFormatterResolver formatterResolver = options.Resolver;
                int length = reader.ReadArrayHeader();
                // Members missing from a shorter array keep their defaults; for example, a
                // two-element array fills only ErrorText and BodyRaw.
                ServerToPOSResponse result = new ServerToPOSResponse();
                for (int i = 0; i < length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            result.ErrorText = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            continue;
                        case 1:
                            // ReadBytes returns a nullable sequence; the helper turns nil into
                            // null and anything else into a byte array.
                            result.BodyRaw = CodeGenHelpers.GetArrayFromNullableSequence(reader.ReadBytes());
                            continue;
                        case 2:
                            result.Status = formatterResolver.GetFormatterWithVerify<ResponseStatus>().Deserialize(ref reader, options);
                            continue;
                        case 3:
                            result.ErrorDetails = formatterResolver.GetFormatterWithVerify<ErrorDetails>().Deserialize(ref reader, options);
                            continue;
                    }

                    // Indexes above 3 reach this point and are skipped, so extra trailing elements
                    // are read past and ignored.
                    reader.Skip();
                }

                // Restores the depth counter that DepthStep raised, before returning the filled
                // response.
                reader.Depth--;
                return result;
            }
        }
    }
}
