// Stand-in for AsmResolver.PE (PEImage): loads a PE file and exposes its resource directory.
using System;
using System.IO;
using AsmResolver.PE.Win32Resources;

namespace AsmResolver.PE
{
    /// <summary>
    /// Only the resource directory is exposed here; AsmResolver's PEImage also gives the headers,
    /// sections, imports and the rest of the image.
    /// </summary>
    public sealed class PEImage
    {
        private PEImage(IResourceDirectory resources)
        {
            Resources = resources;
        }

        /// <summary>The root of the image's Win32 resource tree, or null when it has none.</summary>
        public IResourceDirectory Resources { get; }

        public static PEImage FromFile(string filePath)
        {
            var image = File.ReadAllBytes(filePath);
            if (image.Length < 0x40 || BitConverter.ToUInt16(image, 0) != 0x5A4D)
                throw new BadImageFormatException("Not a PE image (no MZ header).", filePath);

            var peHeader = BitConverter.ToInt32(image, 0x3C);
            if (peHeader < 0 || peHeader + 24 > image.Length || BitConverter.ToUInt32(image, peHeader) != 0x00004550)
                throw new BadImageFormatException("Not a PE image (no PE signature).", filePath);

            var sectionCount = BitConverter.ToUInt16(image, peHeader + 6);
            var optionalHeaderSize = BitConverter.ToUInt16(image, peHeader + 20);
            var optionalHeader = peHeader + 24;
            var isPe32Plus = BitConverter.ToUInt16(image, optionalHeader) == 0x20B;
            // The resource table is data directory 2.
            var dataDirectories = optionalHeader + (isPe32Plus ? 112 : 96);
            var resourceRva = BitConverter.ToUInt32(image, dataDirectories + 2 * 8);
            if (resourceRva == 0)
                return new PEImage(null);

            var sections = new Section[sectionCount];
            var sectionTable = optionalHeader + optionalHeaderSize;
            for (var i = 0; i < sectionCount; i++)
            {
                var header = sectionTable + i * 40;
                sections[i] = new Section(
                    BitConverter.ToUInt32(image, header + 12),
                    Math.Max(BitConverter.ToUInt32(image, header + 8), BitConverter.ToUInt32(image, header + 16)),
                    BitConverter.ToUInt32(image, header + 20));
            }

            var reader = new ImageReader(image, sections);
            return new PEImage(new ResourceDirectory(reader, reader.ToOffset(resourceRva), 0, reader.ToOffset(resourceRva)));
        }

        internal struct Section
        {
            public Section(uint virtualAddress, uint size, uint rawOffset)
            {
                VirtualAddress = virtualAddress;
                Size = size;
                RawOffset = rawOffset;
            }

            public uint VirtualAddress { get; }
            public uint Size { get; }
            public uint RawOffset { get; }
        }

        /// <summary>Reads the raw image, turning relative virtual addresses into file offsets.</summary>
        internal sealed class ImageReader
        {
            private readonly Section[] sections;

            public ImageReader(byte[] image, Section[] sections)
            {
                Image = image;
                this.sections = sections;
            }

            public byte[] Image { get; }

            public int ToOffset(uint rva)
            {
                foreach (var section in sections)
                {
                    if (rva >= section.VirtualAddress && rva < section.VirtualAddress + section.Size)
                        return (int)(rva - section.VirtualAddress + section.RawOffset);
                }
                throw new BadImageFormatException($"RVA 0x{rva:X} lies in no section.");
            }
        }
    }
}
