// Stand-in for RazorEngine (not served): text written to the output as it is.
namespace RazorEngine.Text
{
    public class RawString : IEncodedString
    {
        private readonly string value;

        public RawString(string value)
        {
            this.value = value;
        }

        public string ToEncodedString()
        {
            return value ?? string.Empty;
        }

        public override string ToString()
        {
            return ToEncodedString();
        }
    }
}
