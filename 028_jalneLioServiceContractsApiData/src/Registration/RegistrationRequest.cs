using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;

namespace jalneLio.Service.Contracts.Api.Data.Registration
{
    /// <summary>Запрос на регистрацию нового клиента-ресторана</summary>
    [DataContract]
    public class RegistrationRequest : ReplicationRequest
    {
        /// <summary>Название компании</summary>
        [DataMember(Name = "organizationName")]
        public string OrganizationName { get; set; }

        /// <summary>Фактический адрес</summary>
        [DataMember(Name = "organizationAddress")]
        public string OrganizationAddress { get; set; }

        /// <summary>Имя администратора-владельца</summary>
        [DataMember(Name = "userName")]
        public string UserName { get; set; }

        /// <summary>e-mail администратора-владельца</summary>
        [DataMember(Name = "userEmail")]
        public string UserEmail { get; set; }

        /// <summary>Пароль-хэш входа под ролью "бухгалтерия" (Md5)
        /// При регистрации требования к сложности пароля специально урезаны. Какой угодно, даже 1 знак</summary>
        [DataMember(Name = "userPassword")]
        public string UserPassword { get; set; }

        /// <summary>ISO имя в котором будут представляться деньги</summary>
        [DataMember(Name = "currencyIsoName")]
        public string CurrencyIsoName { get; set; }
    }
}
