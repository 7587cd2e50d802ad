// Stand-in for the Brotli.NET library (namespace Brotli), which is not served: the byte[]
// extension methods that jalneLio.Common calls, handing the work on to BrotliSharpLib.
namespace Brotli
{
    public static class BrotliExtensions
    {
        /// <summary>Brotli.NET's defaults: quality 5, window 22.</summary>
        public static byte[] CompressToBrotli(this byte[] rawData, uint quality = 5, uint window = 22)
        {
            return global::BrotliSharpLib.Brotli.CompressBuffer(rawData, 0, rawData.Length, (int)quality, (int)window);
        }

        public static byte[] DecompressFromBrotli(this byte[] rawData)
        {
            return global::BrotliSharpLib.Brotli.DecompressBuffer(rawData, 0, rawData.Length);
        }
    }
}
