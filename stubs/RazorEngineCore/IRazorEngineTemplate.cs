// Stand-in for RazorEngineCore (not served): the contract of a compiled template instance.
using System.Threading.Tasks;

namespace RazorEngineCore
{
    /// <summary>
    /// A template instance: the generated code writes into it while Execute runs; Result gives
    /// the text.
    /// </summary>
    public interface IRazorEngineTemplate
    {
        dynamic Model { get; set; }

        void WriteLiteral(string literal = null);

        void Write(object obj = null);

        void BeginWriteAttribute(string name, string prefix, int prefixOffset, string suffix, int suffixOffset, int attributeValuesCount);

        void WriteAttributeValue(string prefix, int prefixOffset, object value, int valueOffset, int valueLength, bool isLiteral);

        void EndWriteAttribute();

        void Execute();

        Task ExecuteAsync();

        string Result();
    }
}
