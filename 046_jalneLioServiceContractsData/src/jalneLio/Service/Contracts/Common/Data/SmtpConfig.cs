/*
 * An SMTP connection and sender setup as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Common.Data
{
	[DataContract]
	public class SmtpConfig
	{
		/// <summary>
		/// With no arguments the port defaults to 465, and everything else keeps its type default.
		/// </summary>
		public SmtpConfig()
		{
			SmtpPort = 465;
		}

		public SmtpConfig(bool isUsedBraratroSmtp, bool isEnabled, bool auth, string smtpHost, int smtpPort, string smtpUser, string smtpPassword,
						  string from, string senderName, bool useSsl)
		{
			IsUsedBraratroSmtp = isUsedBraratroSmtp;
			IsEnabled = isEnabled;
			Auth = auth;
			SmtpHost = smtpHost;
			SmtpPort = smtpPort;
			SmtpUser = smtpUser;
			SmtpPassword = smtpPassword;
			From = from;
			// The sender name falls back to From when it is null, empty or whitespace. For
			// example, senderName "  " with from "a@b" gives SenderName "a@b".
			SenderName = String.IsNullOrWhiteSpace(senderName) ? from : senderName;
			UseSsl = useSsl;
		}

		[DataMember]
		public bool IsUsedBraratroSmtp { get; set; }

		[DataMember]
		public string SmtpHost { get; set; }

		[DataMember]
		public string SmtpPassword { get; set; }

		[DataMember]
		public int SmtpPort { get; set; }

		[DataMember]
		public string SmtpUser { get; set; }

		[DataMember]
		public string From { get; set; }

		[DataMember]
		public string SenderName { get; set; }

		[DataMember]
		public bool UseSsl { get; set; }

		[DataMember]
		public bool IsEnabled { get; set; }

		[DataMember]
		public bool Auth { get; set; }

		/// <summary>
		/// Prints host, port, auth, user, enabled, SSL and sender fields. SmtpPassword and
		/// IsUsedBraratroSmtp are not included.
		/// </summary>
		public override string ToString()
		{
			return String.Format(
				"Host: {0}; Port: {1}; Auth: {2}; User: {3}; IsEnabled: {4}; UseSsl: {5}; From: {6}; SenderName: {7}", 
				SmtpHost, SmtpPort, Auth, SmtpUser, IsEnabled, UseSsl, From, SenderName);
		}
	}
}
