// Stand-in for AsmResolver.PE.Win32Resources.Version.VersionInfoResource: the fixed part
// (VS_FIXEDFILEINFO) of a PE image's version resource.
using System;
using System.Linq;

namespace AsmResolver.PE.Win32Resources.Version
{
    public sealed class VersionInfoResource
    {
        private const uint RtVersion = 16;
        private const uint FixedFileInfoSignature = 0xFEEF04BD;

        private VersionInfoResource(FixedVersionInfo fixedVersionInfo)
        {
            FixedVersionInfo = fixedVersionInfo;
        }

        public FixedVersionInfo FixedVersionInfo { get; }

        /// <summary>
        /// Reads the first version resource under the root directory; null when the image has none.
        /// </summary>
        public static VersionInfoResource FromDirectory(IResourceDirectory rootDirectory)
        {
            var versionDirectory = rootDirectory?.Entries.OfType<IResourceDirectory>().FirstOrDefault(d => d.Id == RtVersion);
            var data = FirstData(versionDirectory);
            if (data == null)
                return null;

            // VS_VERSIONINFO: wLength, wValueLength, wType, "VS_VERSION_INFO\0", padding to 4 bytes,
            // then VS_FIXEDFILEINFO, which starts with its signature.
            for (var offset = 6; offset + 52 <= data.Length; offset += 2)
            {
                if (BitConverter.ToUInt32(data, offset) != FixedFileInfoSignature)
                    continue;
                return new VersionInfoResource(new FixedVersionInfo(
                    ToVersion(BitConverter.ToUInt32(data, offset + 16), BitConverter.ToUInt32(data, offset + 20))));
            }
            throw new BadImageFormatException("The version resource has no fixed file info.");
        }

        private static byte[] FirstData(IResourceDirectory directory)
        {
            if (directory == null)
                return null;
            foreach (var entry in directory.Entries)
            {
                if (entry is ResourceData data)
                    return data.Contents;
                var inner = FirstData(entry as IResourceDirectory);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        private static System.Version ToVersion(uint mostSignificant, uint leastSignificant)
        {
            return new System.Version((int)(mostSignificant >> 16), (int)(mostSignificant & 0xFFFF),
                (int)(leastSignificant >> 16), (int)(leastSignificant & 0xFFFF));
        }
    }

    /// <summary>
    /// Only the product version is kept here; AsmResolver's FixedVersionInfo also has the file
    /// version, flags, OS and file type.
    /// </summary>
    public sealed class FixedVersionInfo
    {
        public FixedVersionInfo(System.Version productVersion)
        {
            ProductVersion = productVersion;
        }

        public System.Version ProductVersion { get; }
    }
}
