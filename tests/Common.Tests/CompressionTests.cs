using System.Text;
using jalneLio.Common;
using Xunit;

namespace Common.Tests
{
    public class CompressionTests
    {
        [Fact]
        public void JsonCompressedWithZstdComesBackFromZstdAndFromBrotli()
        {
            const string json = "{\"orders\":[1,2,3],\"comment\":\"repeated repeated repeated repeated\"}";

            // The payload repeats text, so it is worth compressing.
            var zstd = json.CompressIfNeeded();
            var brotli = zstd.ConvertZStdToBrotli();

            Assert.True(zstd.IsCompressed());
            // Data that is already compressed comes back unchanged.
            Assert.Equal(zstd, zstd.CompressIfNeeded());
            Assert.Equal(json, zstd.UncompressJsonIfNeeded());
            Assert.Equal(json, brotli.UncompressJsonIfNeeded(useBrotli: true));
            // Plain JSON passes through unchanged.
            Assert.Equal(json, json.UncompressJsonIfNeeded());
        }

        [Fact]
        public void PlainJsonHoldingAGZipTextIsReadAsPlainJson()
        {
            // An uncompressed reply that carries a gzip+base64 field, as a loyalty trace is kept.
            var reply = Encoding.UTF8.GetBytes("[\"H4sIAAAAAAAA\"]");

            // A gzip-looking text inside plain JSON must not make the bytes be taken as
            // compressed.
            Assert.Equal(new[] { "H4sIAAAAAAAA" }, reply.DecompressAndDeserialize<string[]>());
        }
    }
}
