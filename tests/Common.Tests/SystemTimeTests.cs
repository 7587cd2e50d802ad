using System;
using jalneLio.Common;
using Xunit;

namespace Common.Tests
{
    public class SystemTimeTests
    {
        [Fact]
        public void ClockFollowsTheProviderUntilReset()
        {
            var fixedTime = new DateTimeOffset(2024, 2, 29, 10, 30, 0, TimeSpan.FromHours(3));
            try
            {
                SystemTime.SetProvider(() => fixedTime);

                Assert.Equal(fixedTime, SystemTime.NowOffset);
                // 10:30 at +03:00 is 07:30 UTC.
                Assert.Equal(new DateTime(2024, 2, 29, 7, 30, 0, DateTimeKind.Utc), SystemTime.UtcNow);
            }
            finally
            {
                // Reset in finally so a failed assert cannot leave the fixed clock in place for
                // other tests.
                SystemTime.ResetProvider();
            }

            // After the reset the clock follows the real time again, within 5 s.
            Assert.True(Math.Abs((SystemTime.UtcNow - DateTime.UtcNow).TotalSeconds) < 5);
        }
    }
}
