/*
 * An immutable answer to whether an API login is blocked. The one-argument constructor passes null
 * for the reason.
 */
namespace daldeZa.Auth.Security
{
    public class ApiLoginBlockInfo
    {
        public bool IsBlocked { get; }

        public string BlockReason { get; }

        public ApiLoginBlockInfo(bool isBlocked, string blockReason)
        {
            IsBlocked = isBlocked;
            BlockReason = blockReason;
        }
        
        public ApiLoginBlockInfo(bool isBlocked) : this(isBlocked,null)
        {
        }
    }
}
