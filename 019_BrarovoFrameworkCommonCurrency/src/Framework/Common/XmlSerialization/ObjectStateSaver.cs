using System.IO;
using System.Xml.Serialization;

namespace Brarovo.Framework.Common.XmlSerialization
{
    /// <summary>
    /// Writes the public state of an object as XML.
    /// </summary>
    public static class ObjectStateSaver
    {
        public static void SaveObjectState(TextWriter writer, object state)
        {
            new XmlSerializer(state.GetType()).Serialize(writer, state);
        }
    }
}
