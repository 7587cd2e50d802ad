// Stand-in for AsmResolver.PE: a directory of the Win32 resource tree, read from the image.
using System.Collections.Generic;

namespace AsmResolver.PE.Win32Resources
{
    internal sealed class ResourceDirectory : IResourceDirectory
    {
        public ResourceDirectory(PEImage.ImageReader reader, int rootOffset, uint id, int offset)
        {
            Id = id;
            var image = reader.Image;
            var namedCount = System.BitConverter.ToUInt16(image, offset + 12);
            var idCount = System.BitConverter.ToUInt16(image, offset + 14);
            for (var i = 0; i < namedCount + idCount; i++)
            {
                var entry = offset + 16 + i * 8;
                var name = System.BitConverter.ToUInt32(image, entry);
                var target = System.BitConverter.ToUInt32(image, entry + 4);
                // Named entries get id 0; only numeric ids (such as RT_VERSION = 16) are looked up.
                var entryId = (name & 0x80000000) != 0 ? 0 : name;
                if ((target & 0x80000000) != 0)
                {
                    Entries.Add(new ResourceDirectory(reader, rootOffset, entryId, rootOffset + (int)(target & 0x7FFFFFFF)));
                }
                else
                {
                    var dataEntry = rootOffset + (int)target;
                    var dataRva = System.BitConverter.ToUInt32(image, dataEntry);
                    var size = System.BitConverter.ToInt32(image, dataEntry + 4);
                    var data = new byte[size];
                    System.Array.Copy(image, reader.ToOffset(dataRva), data, 0, size);
                    Entries.Add(new ResourceData(entryId, data));
                }
            }
        }

        public uint Id { get; }

        public IList<object> Entries { get; } = new List<object>();
    }

    /// <summary>
    /// Contents is a plain byte array here, while AsmResolver's ResourceData holds it as an
    /// ISegment.
    /// </summary>
    internal sealed class ResourceData
    {
        public ResourceData(uint id, byte[] contents)
        {
            Id = id;
            Contents = contents;
        }

        public uint Id { get; }

        public byte[] Contents { get; }
    }
}
