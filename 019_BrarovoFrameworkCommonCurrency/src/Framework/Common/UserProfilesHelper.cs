using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using Microsoft.Win32;

namespace Brarovo.Framework.Common
{
    /// <summary>
    /// Local user profiles as the system lists them under ProfileList (under Mono: its registry
    /// emulation, /etc/mono/registry or MONO_REGISTRY_PATH), and the braratro application folders
    /// in their application data.
    /// </summary>
    public static class UserProfilesHelper
    {
        private const string ProfileListKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
        private const string ProfileImagePathValue = "ProfileImagePath";
        private const string DataFolder = "braratro";

        private static readonly char[] Separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, '\\' };

        /// <summary>
        /// SID → profile folder of every listed profile whose folder exists.
        /// </summary>
        public static Dictionary<string, string> GetAllSidsWithLocalProfile()
        {
            var result = new Dictionary<string, string>();
            using (var profileList = Registry.LocalMachine.OpenSubKey(ProfileListKey))
            {
                if (profileList == null)
                {
                    return result;
                }
                foreach (var sid in profileList.GetSubKeyNames())
                {
                    var profilePath = GetProfilePath(profileList, sid);
                    if (profilePath != null && Directory.Exists(profilePath))
                    {
                        result.Add(sid, profilePath);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// SID → braratro folder <paramref name="folder"/> in the application data of each given
        /// profile that has it.
        /// </summary>
        public static IDictionary<string, string> GetAllSidsWithAppHomeFolder(IDictionary<string, string> sidsWithProfile, string folder)
        {
            var appDataInProfile = GetApplicationDataInProfile();
            var result = new Dictionary<string, string>();
            foreach (var pair in sidsWithProfile)
            {
                var appHomeFolder = Path.Combine(pair.Value, appDataInProfile, DataFolder, folder);
                if (Directory.Exists(appHomeFolder))
                {
                    result.Add(pair.Key, appHomeFolder);
                }
            }
            return result;
        }

        /// <summary>
        /// Account name (DOMAIN\user) of the SID; for a SID the system can't map, the name of its
        /// profile folder; null when neither is known.
        /// </summary>
        public static string GetUserNameBySid(string sid)
        {
            try
            {
                return new SecurityIdentifier(sid).Translate(typeof(NTAccount)).Value;
            }
            catch (SystemException)
            {
                using (var profileList = Registry.LocalMachine.OpenSubKey(ProfileListKey))
                {
                    var profilePath = profileList == null ? null : GetProfilePath(profileList, sid);
                    return profilePath == null ? null : Path.GetFileName(profilePath.TrimEnd(Separators));
                }
            }
        }

        private static string GetProfilePath(RegistryKey profileList, string sid)
        {
            using (var profile = profileList.OpenSubKey(sid))
            {
                var profilePath = profile?.GetValue(ProfileImagePathValue) as string;
                return string.IsNullOrEmpty(profilePath) ? null : Environment.ExpandEnvironmentVariables(profilePath);
            }
        }

        /// <summary>
        /// Where application data lies inside a profile: AppData\Roaming on Windows, .config under
        /// Mono on Linux; taken from the current account's folders.
        /// </summary>
        private static string GetApplicationDataInProfile()
        {
            var profile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile).TrimEnd(Separators);
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            return profile.Length > 0 && appData.StartsWith(profile + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase)
                ? appData.Substring(profile.Length + 1)
                : Path.Combine("AppData", "Roaming");
        }
    }
}
