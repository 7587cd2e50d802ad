/*
 * Records whether an access right was changed by hand or came from the CRM.
 */
namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    public enum AccessRightChangeSource
    {
        Manually = 0,

        FromCrm = 1
    }
}
