using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Периодически (по времени онлайн) должен посылаться данный пакет - он синхронизует права пользователя с сервером.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class UserBindingRequest
    {
        /// <summary>
        /// Логин их базы
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public string UserName { get; set; }

        /// <summary>
        /// Если MainAccountBinding == null или Permission == DaldeZaPermissions.None, то если данный флаг установлен в true, то происходит попытка создать нового пользователя
        /// Если нового пользователя создать невозможно, вернет null.
        /// </summary>
        [ProtoIgnore]
        public bool CreateUserIfNotExist { get; set; }

        /// <summary>
        /// Список прав на определенные организации. В контексте daldeZa пока не ясно как реализовать эту фичу.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(2, IsRequired = true)]
        public IList<OrganizationUserBinding> Bindings { get; set; } = new List<OrganizationUserBinding>();

        /// <summary>
        /// Bindings is assumed non-null; assigning null to it makes this method throw.
        /// </summary>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();

            result.AppendFormat("userName:{0}", UserName);
            result.AppendFormat(" CreateUserIfNotExist:{0}", CreateUserIfNotExist);
            result.Append(" bindings:");
            foreach (var binding in Bindings)
            {
                // Each binding uses its own ToString and is followed by a semicolon, including the
                // last.
                result.Append(binding + ";");
            }

            return result.ToString();
        }
    }
}
