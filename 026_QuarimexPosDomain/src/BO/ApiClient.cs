/*
 * Persisted API client record holding a user name, which only this class and subclasses can change
 * after construction, and a replaceable password hash.
 */
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO {
    public class ApiClient : BaseEntity {
        protected ApiClient() {
        }

        public ApiClient(string userName, string passwordHash) 
		{
			UserName = userName;
			PasswordHash = passwordHash;
		}

	    public virtual string UserName { get; protected set; }
		public virtual string PasswordHash { get; set; }
    }
}
