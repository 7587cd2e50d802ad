// Stand-in for AsmResolver.PE.Win32Resources.IResourceDirectory: one directory of the Win32 resource tree.
using System.Collections.Generic;

namespace AsmResolver.PE.Win32Resources
{
    public interface IResourceDirectory
    {
        uint Id { get; }

        /// <summary>Sub-directories and data entries, in the order the image lists them.</summary>
        IList<object> Entries { get; }
    }
}
