using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Brarovo.Framework.Common;

using System.Linq;

namespace Brarovo.Troubleshooter.Core.Helper
{
	/// <summary>
	/// Класс для работы с профилями пользователей Windows.
	/// </summary>
	public sealed class UsersHelper
	{
		private const string fakeSysWOW64UserSID = @"syswow64";
		private const string fakeSysWOW64UserName = @"NT AUTHORITY_SYSTEM(WOW64)";

		/// <summary>
		/// Словарь всех SID с локальным профилем пользователя
		/// </summary>
		private readonly Dictionary<string, string> allSidsWithLocalProfile;

		/// <summary>
		/// Lookups are cached per folder name, so repeated calls for the same folder reuse the
		/// first profile scan made by this instance.
		/// </summary>
		private readonly Cache<string, IDictionary<string, string>> userAppFolderCache;

		public UsersHelper()
		{
			allSidsWithLocalProfile = UserProfilesHelper.GetAllSidsWithLocalProfile();

			// 260 matches the classic MAX_PATH buffer size handed to GetSystemWow64Directory.
			StringBuilder strBuilder = new StringBuilder(260);
			//Проверяем, что мы в 64-разрядной ОС и 32-разрядный сервис
			if (
				Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.Is64BitOperatingSystem && GetSystemWow64Directory(strBuilder, (uint) strBuilder.Capacity) != 0)
			{
				//SysWOW64, исключение для 64-разрядного симулятора службы 
				allSidsWithLocalProfile.Add(fakeSysWOW64UserSID,
					Path.Combine(strBuilder.ToString(), @"config\systemprofile"));
			}

			// The SysWOW64 entry must be added before this cache is built, because the lambda
			// reads allSidsWithLocalProfile on first use of each folder.
			userAppFolderCache = new Cache<string, IDictionary<string, string>>
				( folder => UserProfilesHelper.GetAllSidsWithAppHomeFolder( allSidsWithLocalProfile, folder ) );
		}

		/// <summary>
		/// Возвращает, существует ли для любого пользователя из профиля папка по указанному пути.
		/// </summary>
		/// <param name="folder">Подпапка в пользовательском профиле.</param>
		public bool AnyUserWithAppFolderExists(string folder)
		{
			if (folder == null)
			{
				throw new ArgumentNullException(@"folder");
			}

			return userAppFolderCache[folder].Any();
		}

		/// <summary>
		/// Returns pathes to user profile folders, which contains specified folders.
		/// </summary>
		public IDictionary<string, string> GetUsersPathWithAppFolders(params string[] folders)
		{
			if (folders == null)
			{
				throw new ArgumentNullException(@"folders");
			}
			// Several folders can resolve to the same SID and path pair. Distinct removes exact
			// duplicates before ToDictionary, which would throw on a repeated key.
			return folders.SelectMany(folder => userAppFolderCache[folder]).Distinct().ToDictionary(k => k.Key, k => k.Value);
		}

		public static string GetUserNameBySid(string sid)
		{
			// The pseudo SID added for the SysWOW64 system profile has no account to resolve, so
			// it gets a fixed display name.
			if (sid.Equals(fakeSysWOW64UserSID)) return fakeSysWOW64UserName;

			var name = UserProfilesHelper.GetUserNameBySid(sid);
			return name != null
				? name.Replace(@"\", @"_")
				: string.Empty;
		}

		[DllImport(@"kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetSystemWow64Directory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpBuffer,
			[MarshalAs(UnmanagedType.U4)] uint size);
	}
}
