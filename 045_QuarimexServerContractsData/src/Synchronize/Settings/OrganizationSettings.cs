/*
 * Holds organization-wide settings and converts them to and from MessagePack through a
 * hand-written formatter nested in the class. Serialize writes a fixed 14-element array in key
 * order. Deserialize reads whatever array length arrives, creates an instance with the
 * parameterless constructor, assigns each position to its property and skips any extra elements.
 * Because the formatter is nested, it can set the protected and internal setters that outside code
 * cannot. The DataContract names serve other serializers and are independent of the array
 * positions.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using MessagePack;
using MessagePack.Formatters;

namespace Quarimex.Server.Contracts.Data.Synchronize.Settings {

    [DataContract]
    [MessagePackObject()]
    public class OrganizationSettings {

        /// <summary>
        /// Not required in the DataContract form, so a payload without an id leaves it at its
        /// default. The protected setter restricts writes to this class, derived types and the
        /// nested formatter.
        /// </summary>
        [Key(0)]
        [DataMember(Name = "id", IsRequired = false)]
        public Guid Id { get; protected set; }

        [Key(1)]
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; protected set; }

        [Key(2)]
        [DataMember(Name = "minimumDenomination", IsRequired = true)]
        public decimal MinimumDenomination { get; protected set; }

        [Key(3)]
        [DataMember(Name = "currencyIsoName", IsRequired = true)]
        public string CurrencyIsoName { get; protected set; }

        [Key(4)]
        [DataMember(Name = "guestsCheckinMode", IsRequired = true)]
        public GuestsCheckinMode GuestsCheckinMode { get; protected set; }

        [Key(5)]
        [DataMember(Name = "posSyncMode", IsRequired = true)]
        public PosSyncMode PosSyncMode { get; protected set; }

        [Key(6)]
        [DataMember(Name = "encryptionEnabled", IsRequired = true)]
        public bool EncryptionEnabled { get; set; }

        [Key(7)]
        [DataMember(Name = "useExternalPayDesk", IsRequired = true)]
        public bool UseExternalPayDesk { get; set; }

        /// <summary>
        /// Like DecimalPartLength, this is settable only within the assembly and from the
        /// formatter, and is optional in the DataContract form.
        /// </summary>
        [Key(8)]
        [DataMember(Name = "guestCategoryMasksMode", IsRequired = false)]
        public GuestCategoryMasksMode GuestCategoryMasksMode { get; internal set; }

        [Key(9)]
        [DataMember(Name = "decimalPartLength", IsRequired = false)]
        public int DecimalPartLength { get; internal set; }

        /// <summary>
        /// Both time zone ids are plain strings with no validation here, and null passes through
        /// both serializers unchanged.
        /// </summary>
        [Key(10)]
        [DataMember(Name = "organizationTimeZoneId", IsRequired = false)]
        public string OrganizationTimeZoneId { get; set; }

        [Key(11)]
        [DataMember(Name = "patternOrganizationTimeZoneId", IsRequired = false)]
        public string PatternOrganizationTimeZoneId { get; set; }

        [Key(12)]
        [DataMember(Name = "allowOnlyCardMasksMatchingGuestsRegistration", IsRequired = false)]
        public bool AllowRegistrationOnlyForCardMasksMatchingGuests { get; set; }

        [Key(13)]
        [DataMember(Name = "requestNewGuestsDataFromMain", IsRequired = false)]
        public bool RequestNewGuestsDataFromMain { get; set; }

        /// <summary>
        /// Parameter order does not follow key order: decimalPartLength comes fourth but is stored
        /// at key 9, and encryptionEnabled precedes posSyncMode. Callers must match arguments to
        /// this parameter list, not to the keys.
        /// </summary>
        public OrganizationSettings(Guid id, string name, decimal minimumDenomination, int decimalPartLength, string currencyIsoName, GuestsCheckinMode guestsCheckinMode, bool encryptionEnabled, 
                                    PosSyncMode posSyncMode, bool useExternalPayDesk, GuestCategoryMasksMode guestCategoryMasksMode, string organizationTimeZoneId,
                                    string patternOrganizationTimeZoneId,
                                    bool allowRegistrationOnlyForCardMasksMatchingGuests,
                                    bool requestNewGuestsDataFromMain)
        {
            Id = id;
            Name = name;
            MinimumDenomination = minimumDenomination;
            CurrencyIsoName = currencyIsoName;
            GuestsCheckinMode = guestsCheckinMode;
            EncryptionEnabled = encryptionEnabled;
            PosSyncMode = posSyncMode;
            UseExternalPayDesk = useExternalPayDesk;
            GuestCategoryMasksMode = guestCategoryMasksMode;
            DecimalPartLength = decimalPartLength;
            OrganizationTimeZoneId = organizationTimeZoneId;
            PatternOrganizationTimeZoneId = patternOrganizationTimeZoneId;
            AllowRegistrationOnlyForCardMasksMatchingGuests = allowRegistrationOnlyForCardMasksMatchingGuests;
            RequestNewGuestsDataFromMain = requestNewGuestsDataFromMain;
        }

        /// <summary>
        /// Needed by the formatter's Deserialize, which builds an empty instance and fills it field
        /// by field instead of calling the full constructor.
        /// </summary>
        public OrganizationSettings()
        {
        }

        /// <summary>
        /// Writes and reads the class as a positional MessagePack array whose indexes match the Key
        /// attributes. Any new property needs a matching step in both methods and a larger header
        /// count.
        /// </summary>
        internal sealed class OrganizationSettingsFormatter : IMessagePackFormatter<OrganizationSettings> {

            public void Serialize(ref MessagePackWriter writer, OrganizationSettings value, MessagePackSerializerOptions options) {
                // A null instance becomes a single nil, which Deserialize turns back into null.
                if (value == null) {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                // This count must equal the number of values written below. A header of 14
                // followed by fewer writes would make readers consume the following data as
                // missing fields.
                writer.WriteArrayHeader(14);
                resolver.GetFormatterWithVerify<Guid>().Serialize(ref writer, value.Id, options);
                resolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
                resolver.GetFormatterWithVerify<decimal>().Serialize(ref writer, value.MinimumDenomination, options);
                resolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.CurrencyIsoName, options);
                resolver.GetFormatterWithVerify<GuestsCheckinMode>().Serialize(ref writer, value.GuestsCheckinMode, options);
                resolver.GetFormatterWithVerify<PosSyncMode>().Serialize(ref writer, value.PosSyncMode, options);
                // The booleans, and the int at position 9, are written directly by the writer
                // instead of through a resolver formatter. Deserialize reads them back with
                // ReadBoolean and ReadInt32.
                writer.Write(value.EncryptionEnabled);
                writer.Write(value.UseExternalPayDesk);
                resolver.GetFormatterWithVerify<GuestCategoryMasksMode>().Serialize(ref writer, value.GuestCategoryMasksMode, options);
                writer.Write(value.DecimalPartLength);
                resolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.OrganizationTimeZoneId, options);
                resolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PatternOrganizationTimeZoneId, options);
                writer.Write(value.AllowRegistrationOnlyForCardMasksMatchingGuests);
                writer.Write(value.RequestNewGuestsDataFromMain);
            }

            public OrganizationSettings Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options) {
                if (reader.TryReadNil()) {
                    return null;
                }

                // Raises the reader's nesting depth and checks it against the limit in the
                // security options. The decrement before returning keeps the depth balanced for
                // the caller.
                options.Security.DepthStep(ref reader);
                IFormatterResolver resolver = options.Resolver;
                // The loop trusts this count, not the 14 written by Serialize. A 12-element array
                // leaves AllowRegistrationOnlyForCardMasksMatchingGuests and
                // RequestNewGuestsDataFromMain false. A 16-element array sends positions 14 and 15
                // to the default branch.
                int length = reader.ReadArrayHeader();
                var result = new OrganizationSettings();
                for (int index = 0; index < length; index++) {
                    switch (index) {
                        case 0:
                            result.Id = resolver.GetFormatterWithVerify<Guid>().Deserialize(ref reader, options);
                            break;
                        case 1:
                            result.Name = resolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 2:
                            result.MinimumDenomination = resolver.GetFormatterWithVerify<decimal>().Deserialize(ref reader, options);
                            break;
                        case 3:
                            result.CurrencyIsoName = resolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 4:
                            result.GuestsCheckinMode = resolver.GetFormatterWithVerify<GuestsCheckinMode>().Deserialize(ref reader, options);
                            break;
                        case 5:
                            result.PosSyncMode = resolver.GetFormatterWithVerify<PosSyncMode>().Deserialize(ref reader, options);
                            break;
                        case 6:
                            result.EncryptionEnabled = reader.ReadBoolean();
                            break;
                        case 7:
                            result.UseExternalPayDesk = reader.ReadBoolean();
                            break;
                        case 8:
                            result.GuestCategoryMasksMode = resolver.GetFormatterWithVerify<GuestCategoryMasksMode>().Deserialize(ref reader, options);
                            break;
                        case 9:
                            result.DecimalPartLength = reader.ReadInt32();
                            break;
                        case 10:
                            result.OrganizationTimeZoneId = resolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 11:
                            result.PatternOrganizationTimeZoneId = resolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                            break;
                        case 12:
                            result.AllowRegistrationOnlyForCardMasksMatchingGuests = reader.ReadBoolean();
                            break;
                        case 13:
                            result.RequestNewGuestsDataFromMain = reader.ReadBoolean();
                            break;
                        // Reads past a value this formatter does not know, so the following data
                        // stays aligned.
                        default:
                            reader.Skip();
                            break;
                    }
                }

                // Undoes the DepthStep taken before the array header was read.
                reader.Depth--;
                return result;
            }
        }
    }
}
