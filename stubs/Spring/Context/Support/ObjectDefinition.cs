// Part of the stand-in for Spring.NET (not served on NuGet): an <object> element as read from XML.
using System.Collections.Generic;

namespace Spring.Context.Support
{
    internal sealed class ObjectDefinition
    {
        public string Name;
        public string TypeName;
        public string FactoryMethod;
        public bool Singleton = true;
        public bool LazyInit;
        public readonly List<ArgumentValue> ConstructorArgs = new List<ArgumentValue>();
        public readonly List<KeyValuePair<string, ValueSpec>> Properties = new List<KeyValuePair<string, ValueSpec>>();
    }

    internal sealed class ArgumentValue
    {
        public string Name;
        public int? Index;
        public ValueSpec Value;
    }

    /// <summary>
    /// One of: Text (a literal), Ref (another object's name), List (element specs) or Inline (an object defined in place).
    /// </summary>
    internal sealed class ValueSpec
    {
        public string Text;
        public string Ref;
        public List<ValueSpec> List;
        public ObjectDefinition Inline;
    }
}
