/*
 * Describes a report by type, preset name, filter set and columns, serialized as a data contract
 * whose members are all required; outside the type, values come only from the public constructor,
 * since the setters and the parameterless constructor are private.
 */
using System.Runtime.Serialization;

using jalneLio.Service.Contracts.Common;

namespace jalneLio.Domain.BO.Report
{
	[DataContract]
	public sealed class ReportSettings
	{
		private ReportSettings()
		{
		}

		public ReportSettings(int reportType, string presetName, FilterSet filterSet, string[] columns)
		{
			ReportType = reportType;
			PresetName = presetName;
			FilterSet = filterSet;
			Columns = columns;
		}

		[DataMember(IsRequired = true)]
		public int ReportType { get; private set; }

		[DataMember(IsRequired = true)]
		public string PresetName { get; private set; }

		[DataMember(IsRequired = true)]
		public FilterSet FilterSet { get; private set; }

		[DataMember(IsRequired = true)]
		public string[] Columns { get; private set; }
	}
}
