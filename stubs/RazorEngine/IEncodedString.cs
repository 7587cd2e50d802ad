// Stand-in for RazorEngine (not served): a string already encoded for the output.
namespace RazorEngine.Text
{
    public interface IEncodedString
    {
        string ToEncodedString();
    }
}
