/*
 * Describes one certificate import request: target organization or network, certificate series,
 * the file text, culture name, CSV separator, requesting user, e-mail recipients, and whether to
 * stop on errors. Constants give the lower-case column keys for certificate and owner data, the
 * day-first date formats, and the one-letter certificate type codes. The default column order is
 * given in the summary on GuestFile.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Settings;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Certificates
{
    [ProtoContract]
    [DataContract]
    public class ImportCertificatesRequest
    {
        /// <summary>
        /// Both formats put the day first, then the month and a four-digit year, separated by dots.
        /// DateTimeFormat adds 24-hour hours and minutes after a space.
        /// </summary>
        public const string DateFormat = "dd.MM.yyyy";
        public const string DateTimeFormat = "dd.MM.yyyy HH:mm";

        /// <summary>
        /// These lower-case keys name the twelve columns listed in the GuestFile summary, from
        /// number through guest_card_number.
        /// </summary>
        public const string FieldCertNumber = "number";
        public const string FieldCertDate = "date";
        public const string FieldCertLifetime = "lifetime";
        public const string FieldCertNominal = "nominal";
        public const string FieldCertBalance = "balance";
        public const string FieldCertType = "type";
        public const string FieldCertActivated = "activated";
        public const string FieldCertActivationDate = "activation_date";
        public const string FieldCertGuestPhone = "guest_phone";
        public const string FieldCertGuestEmail = "guest_email";
        public const string FieldCertGuestCardTrack = "guest_card_track";
        public const string FieldCertGuestCardNumber = "guest_card_number";

        /// <summary>
        /// One-letter codes for the certificate type column: "s" for single-use and "m" for
        /// multi-use.
        /// </summary>
        public const string CertTypeSingleUse = "s";
        public const string CertTypeMultiUse = "m";

        public ImportCertificatesRequest()
        {
        }

        /// <summary>
        /// The parameter named encoding is stored in CultureName, because there is no separate
        /// encoding member. The parameter order also differs from the protobuf field order.
        /// </summary>
        public ImportCertificatesRequest(Guid organizationOrNetworkId, Guid seriesId,
                                         string guestFile, string encoding, char separator, EmailRecipients emailSettings,
                                         bool stopOnErrors, string userName)
        {
            OrganizationOrNetworkId = organizationOrNetworkId;
            SeriesId = seriesId;
            GuestFile = guestFile;
            CultureName = encoding;
            Separator = separator;
            UserName = userName;
            EmailSettings = emailSettings;
            StopOnErrors = stopOnErrors;
        }

        /// <summary>
        /// ID организации или сети.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; set; }

        /// <summary>
        /// Id серии.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public Guid SeriesId { get; set; }

        /// <summary>
        /// Файл импорта.
        /// Формат строки разделитей (по-умолчанию): Номер;Дата;Срок действия;Номинал;Остаток;Тип;Активирован;Дата активации;Телефон владельца;E-mail владельца;Трек-код владельца;Номер карты владельца.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string GuestFile { get; set; }

        /// <summary>
        /// Текущая локаль.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string CultureName { get; set; }

        /// <summary>
        /// Разделитель в CSV файле.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public char Separator { get; set; }

        /// <summary>
        /// Логин пользователя, от имени которого идет импорт.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public string UserName { get; set; }

        /// <summary>
        /// The e-mail recipients setting is required by both serializers and has no summary of its
        /// own.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public EmailRecipients EmailSettings { get; set; }

        /// <summary>
        /// Остановить импорт, если встретилась ошибка.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public bool StopOnErrors { get; set; }
    }
}
