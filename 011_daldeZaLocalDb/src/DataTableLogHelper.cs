using System;
using System.Data;
using System.Linq;
using System.Text;

namespace daldeZa.LocalDb
{
	/// <summary>
	/// Writes a DataTable as text for the log: a header line and one line per row, each column padded
	/// to its widest value.
	/// </summary>
	public static class DataTableLogHelper
	{
		public static string ConvertToStringWithFormatting(DataTable table)
		{
			if (table == null)
				return string.Empty;

			var columns = table.Columns.Cast<DataColumn>().ToArray();
			var rows = table.Rows.Cast<DataRow>().Select(row => columns.Select(c => Convert.ToString(row[c])).ToArray()).ToArray();
			var widths = columns.Select((c, i) => Math.Max(c.ColumnName.Length, rows.Select(r => r[i].Length).DefaultIfEmpty(0).Max())).ToArray();

			var sb = new StringBuilder();
			sb.AppendLine(string.Join(" | ", columns.Select((c, i) => c.ColumnName.PadRight(widths[i]))));
			foreach (var row in rows)
			{
				sb.AppendLine(string.Join(" | ", row.Select((v, i) => v.PadRight(widths[i]))));
			}
			return sb.ToString();
		}
	}
}
