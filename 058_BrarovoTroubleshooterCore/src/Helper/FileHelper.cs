using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using Brarovo.Framework.Common;

namespace Brarovo.Troubleshooter.Core.Helper
{
	internal static class FileHelper
	{
		public static bool CheckFileName(CollectorParameters parameters, Regex regex, string fileName)
		{
			var match = regex.Match(fileName);
			if (!match.Success)
			{
				return false;
			}
			var dayGroup = match.Groups["day"];
			var monthGroup = match.Groups["month"];
			var yearGroup = match.Groups["year"];
			// A date is checked only when all three groups matched. A file matched by the undated
			// branch skips the period filter.
			if (dayGroup.Success && monthGroup.Success && yearGroup.Success)
			{
				var logDateTime = CreateDateTime(dayGroup.Value, yearGroup.Value, monthGroup.Value);
				// An impossible date such as 31.02.2020 comes back null and excludes the file
				// rather than throwing. Both period bounds are inclusive.
				return logDateTime != null && parameters.DateFrom <= logDateTime && logDateTime <= parameters.DateTo;
			}
			return true;
		}

		/// <summary>
		/// Parses into a local date with no time part. Any parse or range failure yields null
		/// instead of an exception.
		/// </summary>
		private static DateTime? CreateDateTime(string day, string year, string month)
		{
			try
			{
				return new DateTime(int.Parse(year), int.Parse(month), int.Parse(day));
			}
			catch (ArgumentException)
			{
				return null;
			}
			catch (FormatException)
			{
				return null;
			}
			catch (OverflowException)
			{
				return null;
			}
		}

		/// <summary>
		/// Добавляет в архив файлы из папки и всех подпапок по пути <paramref name="path"/>
		/// </summary>
		/// <param name="path">Папка</param>
		/// <param name="pathInArchive">Путь в архиве (без / на конце), по которому будут размещены файлы</param>
		/// <param name="zipFile">Архив</param>
		public static void AddFilesAndSubFoldersToZipFile(string path, string pathInArchive, ZipArchive zipFile)
		{
			if (Directory.Exists(path))
			{
				//Добавляем в архив все файлы, в архиве их полный путь = (путь в архиве) + (имя файла)
				ZipHelper.AddFiles( zipFile, Directory.GetFiles( path, @"*.*" ), pathInArchive, withoutChangingTime: false );
				//Рекурсивно добавляем папки. В архиве их полный путь будет (путь в архиве) + (имя папки) + / 
				var directories = Directory.GetDirectories(path);
				foreach (var directory in directories)
				{
					// Uses the last non-empty path segment as the archive subfolder name. A
					// trailing separator on the directory would otherwise leave an empty segment.
					var pathForFiles = Path.Combine(pathInArchive, directory.Split(
						new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar },
						StringSplitOptions.RemoveEmptyEntries).Last());
					AddFilesAndSubFoldersToZipFile(directory, pathForFiles, zipFile);
				}
			}
		}
	}
}
