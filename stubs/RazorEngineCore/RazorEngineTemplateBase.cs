// Stand-in for RazorEngineCore (not served): base class of templates.
using System.Text;
using System.Threading.Tasks;

namespace RazorEngineCore
{
    /// <summary>
    /// Collects what the generated ExecuteAsync writes. Values are written as they are (no HTML
    /// encoding), as cheques and SMS are plain text.
    /// </summary>
    public abstract class RazorEngineTemplateBase : IRazorEngineTemplate
    {
        private readonly StringBuilder stringBuilder = new StringBuilder();

        private string attributeSuffix;

        public dynamic Model { get; set; }

        public virtual void WriteLiteral(string literal = null)
        {
            stringBuilder.Append(literal);
        }

        public virtual void Write(object obj = null)
        {
            stringBuilder.Append(obj);
        }

        public virtual void BeginWriteAttribute(string name, string prefix, int prefixOffset, string suffix, int suffixOffset, int attributeValuesCount)
        {
            attributeSuffix = suffix;
            stringBuilder.Append(prefix);
        }

        public virtual void WriteAttributeValue(string prefix, int prefixOffset, object value, int valueOffset, int valueLength, bool isLiteral)
        {
            stringBuilder.Append(prefix);
            stringBuilder.Append(value);
        }

        public virtual void EndWriteAttribute()
        {
            stringBuilder.Append(attributeSuffix);
            attributeSuffix = null;
        }

        public virtual void Execute()
        {
            ExecuteAsync().GetAwaiter().GetResult();
        }

        public virtual Task ExecuteAsync()
        {
            return Task.FromResult(0);
        }

        public virtual string Result()
        {
            return stringBuilder.ToString();
        }
    }
}
