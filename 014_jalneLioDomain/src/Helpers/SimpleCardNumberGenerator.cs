/*
 * Generates card numbers as random words of a fixed length, using one uppercase-symbol word
 * generator shared by all instances.
 */
using jalneLio.Common.Generators;

namespace jalneLio.Domain.Helpers
{
    public class SimpleCardNumberGenerator : ICardNumberGenerator
    {
        private readonly int length;
        private static readonly RandomWordGenerator RandomWordGenerator = new RandomWordGenerator(CouponSymbolsType.AllUppercase);

        public SimpleCardNumberGenerator(int length)
        {
            this.length = length;
        }

        public string Generate()
        {
            return RandomWordGenerator.GetRandomWord(length);
        }
    }
}
