using System.Text;

// ReSharper disable once CheckNamespace
namespace jalneLio.Common
{
	public static class MagnetCardHelper
	{
		/// <summary>
		/// Нарезка строки на блоки (по умолчанию 3 символа), 
		/// каждый блок разделяется между собой пробелом "808080903" -> "808 080 903"
		/// </summary>
		/// <param name="source">Исходная строка</param>
		/// <param name="blockSize">Размер блока</param>
		/// <param name="separator">Сепаратор</param>
		/// <returns>Нарезанная строка</returns>
		public static string ToUi(string source, int blockSize = 3, string separator = " ")
		{
			if (source == null)
			{
				return null;
			}

			if (source.Length <= blockSize)
			{
				return source;
			}

			var builder = new StringBuilder();

			// For example, source "1234567" with blockSize 3 gives "123 456 7". "123456" gives
			// "123 456".
			builder.Append(source.Substring(0, blockSize));
			var position = blockSize;
			// The strict < leaves a final full block to the tail step below, so no trailing
			// separator is added.
			for (; position + blockSize < source.Length; position += blockSize)
			{
				builder.Append(separator);
				builder.Append(source.Substring(position, blockSize));
			}

			var lastPartLength = source.Length - position;
			if (lastPartLength > 0)
			{
				builder.Append(separator);
				builder.Append(source.Substring(position, lastPartLength));
			}

			return builder.ToString();
		}
	}
}
