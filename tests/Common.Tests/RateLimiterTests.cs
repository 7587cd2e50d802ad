using System;
using jalneLio.Common;
using Xunit;

namespace Common.Tests
{
    public class RateLimiterTests
    {
        [Fact]
        public void EachKeyHasItsOwnBucketThatRefillsAfterATick()
        {
            // Each bucket holds at most 2 tokens and gains 1 per 1000 ms: two takes empty it, and
            // 1.5 s later one token is back.
            var limiter = new RateLimiter<string>(tokensPerTick: 1, msPerTick: 1000, maxTokensCount: 2);
            var now = new DateTime(2024, 1, 1, 12, 0, 0);

            Assert.True(limiter.TryTake("pos-1", now));
            Assert.True(limiter.TryTake("pos-1", now));
            Assert.False(limiter.TryTake("pos-1", now));
            // "pos-2" has its own bucket, untouched by the takes of "pos-1".
            Assert.True(limiter.TryTake("pos-2", now));
            Assert.True(limiter.GetWaitTimeToMatchLimit("pos-1", now) > TimeSpan.Zero);
            Assert.True(limiter.TryTake("pos-1", now.AddSeconds(1.5)));
        }
    }
}
