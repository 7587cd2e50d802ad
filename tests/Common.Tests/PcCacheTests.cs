using System.Threading;
using jalneLio.Common.PC.Cache;
using Xunit;

namespace Common.Tests
{
    public class PcCacheTests
    {
        [Fact]
        public void AbsoluteExpiryKeepsTheValueUntilItsDeadlineThenRecomputes()
        {
            // Half a second from each Add.
            var cache = new MemoryCacheWrapper<string>("pc-cache-test", new AbsoluteExpirationPolicyBuilder(1.0 / 120), 0);

            Assert.Equal("first", cache.GetOrAdd("key", () => "first"));
            Assert.Equal("first", cache.GetOrAdd("key", () => "second"));

            Thread.Sleep(1500);

            Assert.False(cache.Contains("key"));
            Assert.Equal("third", cache.GetOrAdd("key", () => "third"));
        }

        [Fact]
        public void MissingKeyOfAValueTypeCacheReadsAsDefault()
        {
            var cache = new MemoryCacheWrapper<int>("pc-cache-int-test", new AbsoluteExpirationPolicyBuilder(1), 0);

            Assert.Equal(0, cache.Get("missing"));
        }

        [Fact]
        public void ThreadSafeCacheRunsTheFactoryOncePerKeyUntilRemoved()
        {
            var cache = new ThreadSafeMemoryCache<string>();
            var calls = 0;

            string Factory(string key)
            {
                Interlocked.Increment(ref calls);
                return key.ToUpperInvariant();
            }

            Assert.Equal("A", cache.GetOrAdd("a", Factory));
            Assert.Equal("A", cache.GetOrAdd("a", Factory));
            Assert.Equal(1, calls);

            cache.Remove("a");

            Assert.False(cache.Contains("a"));
            Assert.Equal("A", cache.GetOrAdd("a", Factory));
            Assert.Equal(2, calls);
        }

        [Fact]
        public void ThreadSafeValueTypeCacheRunsTheFactoryForAMissingKey()
        {
            var cache = new ThreadSafeMemoryCache<int>();

            Assert.Equal(5, cache.GetOrAdd("a", key => 5));
            Assert.Equal(5, cache.GetOrAdd("a", key => 6));
            Assert.False(cache.Contains("b"));
        }
    }
}
