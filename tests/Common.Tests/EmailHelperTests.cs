using jalneLio.Common;
using Xunit;

namespace Common.Tests
{
    public class EmailHelperTests
    {
        [Fact]
        public void RecipientListIsValidOnlyWhenEveryAddressIs()
        {
            // Semicolons and line breaks both separate addresses, and each address is trimmed.
            var valid = EmailHelper.ValidateEmailsList(" a@b.ru; c@d.com\n", out var accepted, out var rejected);
            // The list is invalid if any address fails, yet the valid ones are still returned in
            // accepted.
            var invalid = EmailHelper.ValidateEmailsList("a@b.ru, not-an-address, x@localhost", out var accepted2, out var rejected2);

            Assert.True(valid);
            Assert.Equal(new[] { "a@b.ru", "c@d.com" }, accepted);
            Assert.Empty(rejected);
            Assert.False(invalid);
            Assert.Equal(new[] { "a@b.ru" }, accepted2);
            Assert.Equal(new[] { "not-an-address", "x@localhost" }, rejected2);
            // A list of only separators and blanks holds no address and is invalid.
            Assert.False(EmailHelper.ValidateEmailsList(" ; ", out _, out _));
        }
    }
}
