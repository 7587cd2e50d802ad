using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using jalneLio.Common;
using jalneLio.Common.Enums.Api;
using Loyalty.Common.Limits;
using Polly;
using Polly.RateLimiting;
using Xunit;

namespace Contracts.Tests
{
    public class ChainedRateLimiterTests
    {
        public ChainedRateLimiterTests()
        {
            // As the programs do at start: the code under test logs through DaldeZaLogManager.
            DaldeZaLogManager.SetLogManager(new Log4NetLogManagerWrapper(), false);
        }

        [Fact]
        public void RefusesTheCallPastTheWindowLimit()
        {
            // Only two calls fit in the window; the third is rejected.
            var settings = new[] { new ChainedRateLimitSettings(RateLimiterMode.SlidingWindow, 2, 60) }.ToJson();
            var limiter = new ChainedRateLimiter(() => settings);
            var calls = 0;

            // A fresh GetPipeline for each call must still share the window's count, or the third
            // call would pass.
            limiter.GetPipeline().Execute(() => calls++);
            limiter.GetPipeline().Execute(() => calls++);

            Assert.Throws<RateLimiterRejectedException>(() => limiter.GetPipeline().Execute(() => calls++));
            // The rejected call never runs its delegate, so the count stays at 2.
            Assert.Equal(2, calls);
        }

        [Fact]
        public void DisabledSectionsLetEveryCallThrough()
        {
            // Disabled ignores the limit of 1, so all five calls pass.
            var settings = new[] { new ChainedRateLimitSettings(RateLimiterMode.Disabled, 1) }.ToJson();
            var limiter = new ChainedRateLimiter(() => settings);
            var calls = 0;

            for (var i = 0; i < 5; i++)
                limiter.GetPipeline().Execute(() => calls++);

            Assert.Equal(5, calls);
        }

        [Fact]
        public void ACompanyLimitOfZeroLetsEveryCallThrough()
        {
            // In the by-company mode a limit of 0 lets every call pass rather than refusing every
            // call.
            var settings = new[] { new ChainedRateLimitSettings(RateLimiterMode.SlidingWindowByCompany, 0, 60) }.ToJson();
            var limiter = new ChainedRateLimiter(() => settings);
            var context = ResilienceContextPool.Shared.Get();
            // The by-company mode needs the company and method on the context; company 7 is set
            // here.
            ChainedRateLimiter.SetRequestProperties(context, 7, "GetBalance", null);
            var calls = 0;

            for (var i = 0; i < 3; i++)
                limiter.GetPipeline().Execute(_ => calls++, context);

            Assert.Equal(3, calls);
        }
    }
}
