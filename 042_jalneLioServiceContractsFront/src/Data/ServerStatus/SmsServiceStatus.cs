/*
 * SMS service status, created only through GetOk, which clears Error and sets an empty message, or
 * through GetError, which sets Error and stores the given message.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data.ServerStatus
{
    [DataContract]
    public class SmsServiceStatus
    {
        private SmsServiceStatus() { }

        public static SmsServiceStatus GetOk()
        {
            return new SmsServiceStatus { Error = false, ErrorMessage = string.Empty };
        }

        public static SmsServiceStatus GetError(string message)
        {
            return new SmsServiceStatus { Error = true, ErrorMessage = message };
        }

        [DataMember]
        public bool Error { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
