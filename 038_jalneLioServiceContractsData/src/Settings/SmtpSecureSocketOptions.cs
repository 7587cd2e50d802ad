namespace jalneLio.Service.Contracts.Data.Settings
{
    /// <summary>
    /// How the SMTP connection is secured: not at all, as the server offers, SSL from the start,
    /// or STARTTLS (required or when available).
    /// </summary>
    public enum SmtpSecureSocketOptions
    {
        None = 0,
        Auto = 1,
        SslOnConnect = 2,
        StartTls = 3,
        StartTlsWhenAvailable = 4
    }
}
