using System;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Transaction;
using Xunit;

namespace Domain.Tests
{
    public class TransactionTests
    {
        /// <summary>
        /// A payment of -100 whose Count is 3 would leave its cancellation a Count of -3, which the cancellation refuses.
        /// </summary>
        [Fact]
        public void CancelPayFromWalletRefusesNegativeCount()
        {
            var guest = new SpecificLoginInfo(new JalneLioLoginEntry(), new Company(), GuestRegistrationSourceDetails.Unknown);
            var payment = new PayFromWalletTransaction(guest, Guid.NewGuid(), null, -100m, 500m) { Count = 3 };

            Assert.Throws<ArgumentException>(() => new CancelPayFromWalletTransaction(payment, 400m));
        }
    }
}
