// Stand-in for Spring.NET's Spring.Context.Support.XmlApplicationContextArgs (Spring.NET is not served on NuGet).
using System.IO;

namespace Spring.Context.Support
{
    public class XmlApplicationContextArgs
    {
        /// <param name="name">Context name; empty gives the root context.</param>
        /// <param name="parentContext">Asked for the names this context does not define.</param>
        /// <param name="configurationLocations">Files of object definitions, as paths or file:// URIs.</param>
        /// <param name="configurationResources">Streams of object definitions, read after the files.</param>
        /// <param name="caseSensitive">Whether object names are case-sensitive.</param>
        /// <param name="refresh">Whether the singletons are made at once.</param>
        public XmlApplicationContextArgs(string name, IApplicationContext parentContext, string[] configurationLocations,
            Stream[] configurationResources, bool caseSensitive, bool refresh)
        {
            Name = name;
            ParentContext = parentContext;
            ConfigurationLocations = configurationLocations ?? new string[0];
            ConfigurationResources = configurationResources ?? new Stream[0];
            CaseSensitive = caseSensitive;
            Refresh = refresh;
        }

        public string Name { get; }

        public IApplicationContext ParentContext { get; }

        public string[] ConfigurationLocations { get; }

        public Stream[] ConfigurationResources { get; }

        public bool CaseSensitive { get; }

        public bool Refresh { get; }
    }
}
