using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Olap
{
	/// <summary>
	/// Запрос на построение предустановленного OLAP-отчета.
	/// </summary>
	[DataContract]
	public class PresetOlapReportRequest
	{
        /// <summary> Дата конца OLAP-отчета (строка в формате dd.MM.yyyy). </summary>
        [DataMember(Name = "dateTo", IsRequired = true)]
        public string DateToAsStr { get; set; }

        /// <summary> Дата начала OLAP-отчета (строка в формате dd.MM.yyyy). </summary>
        [DataMember(Name = "dateFrom", IsRequired = true)]
        public string DateFromAsStr { get; set; }

        /// <summary> ID пресета OLAP-отчета. </summary>
        [DataMember(Name = "presetId", IsRequired = true)]
        public Guid PresetId { get; set; }
	}
}
