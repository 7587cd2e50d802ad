/*
 * Holds a CRM id together with an integer statistic value.
 */
namespace jalneLio.Domain.Result
{
    public class BraratroWalletOrganizationStatistic
    {
        public BraratroWalletOrganizationStatistic()
        {
        }

        public string CrmId { get; set; }
        public int Value { get; set; }
    }
}
