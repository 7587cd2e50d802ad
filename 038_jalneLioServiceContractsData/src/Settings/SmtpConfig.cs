using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using JetBrains.Annotations;

namespace jalneLio.Service.Contracts.Data.Settings {
	/// <summary>
	/// Параметры SMTP
	/// </summary>
	[DataContract]
	[ProtoBuf.ProtoContract]
	public class SmtpConfig {
		/// <summary>
		/// Constructor
		/// </summary>
		public SmtpConfig() {
			// 465 is the default for instances created without arguments, including by
			// serializers, and is used when the port is not sent.
			SmtpPort = 465;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="isUsedBraratroSmtp">В ID используется стандартный почтовый сервер Braratro</param>
		/// <param name="isEnabled">Включена ли отправка почты в троповый</param>
		/// <param name="auth">Использовать явную авторизацию.</param>
		/// <param name="smtpHost">Хост почтового сервера.</param>
		/// <param name="smtpPort">Порт почтового сервера.</param>
		/// <param name="smtpUser">Пользователь для авторизации на почтовом сервере.</param>
		/// <param name="smtpPassword">Пароль для авторизации на почтовом сервере.</param>
		/// <param name="from">E-Mail отправителя.</param>
		/// <param name="senderName">Имя отправителя.</param>
		/// <param name="useSsl">Использовать защищенное подключение.</param>
		public SmtpConfig(bool isUsedBraratroSmtp, bool isEnabled, bool auth, string smtpHost, int smtpPort, string smtpUser, string smtpPassword, string from, string senderName, bool useSsl, [CanBeNull] SmtpSecureSocketOptions? secureSocketOption) {
			IsUsedBraratroSmtp = isUsedBraratroSmtp;
			IsEnabled = isEnabled;
			Auth = auth;
			SmtpHost = smtpHost;
			SmtpPort = smtpPort;
			SmtpUser = smtpUser;
			SmtpPassword = smtpPassword;
			From = from;
			// A blank or whitespace sender name falls back to the From address, so the sender
			// shown is never empty as long as From is set. For example, senderName " " with from
			// "a@b" gives "a@b".
			SenderName = String.IsNullOrWhiteSpace(senderName) ? from : senderName;
			UseSsl = useSsl;
			SecureSocketOption = secureSocketOption;
		}

		/// <summary>
		/// В ID используется стандартный почтовый сервер Braratro.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(1)]
		public bool IsUsedBraratroSmtp { get; set; }

		/// <summary>
		/// Хост почтового сервера.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(2)]
		public string SmtpHost { get; set; }

		/// <summary>
		/// Пароль для авторизации на почтовом сервере.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(3)]
		public string SmtpPassword { get; set; }

		/// <summary>
		/// Порт почтового сервера.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(4)]
		public int SmtpPort { get; set; }

		/// <summary>
		/// Пользователь для авторизации на почтовом сервере
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(5)]
		public string SmtpUser { get; set; }

		/// <summary>
		/// E-Mail отправителя.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(6)]
		public string From { get; set; }

		/// <summary>
		/// Имя отправителя.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(7)]
		public string SenderName { get; set; }

		/// <summary>
		/// Использовать защищенное подключение.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(8)]
		public bool UseSsl { get; set; }
		/// <summary>
		/// Включена ли отправка почты в троповый.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(9)]
		public bool IsEnabled { get; set; }

		/// <summary>
		/// Использовать явную авторизацию.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(10)]
		public bool Auth { get; set; }

		/// <summary>
		/// SSL версия протокола.
		/// </summary>
		[DataMember]
		[ProtoBuf.ProtoMember(11)]
		[CanBeNull]
		public SmtpSecureSocketOptions? SecureSocketOption { get; set; }

		/// <summary>
		/// Текстовое представление <see cref="SmtpConfig"/>
		/// </summary>
		public override string ToString() {
			// SmtpPassword is left out on purpose, so this string can be written to logs without
			// exposing the credential.
			return string.Format(
				"Host: {0}; Port: {1}; Auth: {2}; User: {3}; IsEnabled: {4}; UseSsl: {5}; From: {6}; SenderName: {7}; SecureSocketOption: {8}",
				SmtpHost, SmtpPort, Auth, SmtpUser, IsEnabled, UseSsl, From, SenderName, SecureSocketOption
			);
		}
	}
}
