using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Olap
{
    /// <summary>
    /// Запрос для построения OLAP-отчета.
    /// </summary>
    [DataContract]
    public class OlapReportRequest
    {
        /// <summary>
        /// The ID of the organization to build the OLAP report for
        /// </summary>
        [DataMember(Name = "organizationId", IsRequired = true)]
        public string OrganizationId { get; set; }

        /// <summary>
        /// Настройки построения OLAP отчета в виде строки:
        /// {
        ///     "firstDate":"2014-07-18T00:00:00",
        ///     "lastDate":"2014-07-19T00:00:00",
        ///     "filters":[
        ///         {
        ///             "filter":"4c77c211-eca3-4948-a4f2-ad49396f1ea3",
        ///             "group":"afafe1a1-920d-4a68-8880-f704e96631e3"
        ///         },
        ///         {
        ///             "group":"73ed7013-2e22-45a7-b864-62e22085b5be"
        ///         },
        ///         {
        ///             "group":"1ab4637b-904a-403a-8ddd-835e3a73f5dc"
        ///         }
        ///     ],
        ///     "columns":[
        ///         "d9312cf1-a23b-400d-9568-3fb061b252c7",
        ///         "f7aaea0d-f1cd-4ff2-9369-a7fafaa8e837"
        ///     ],
        ///     "rows":[
        ///         "fadd9bf9-52f1-4d8e-aced-ba98df81d95b",
        ///         "4156abda-8f5d-4e52-a510-69212d20798d",
        ///         "9cddb1d5-75b8-4c94-bbf4-34aaba9f91fd"
        ///     ],
        ///     "aggregateFields":[
        ///         "82e681b5-bf24-447b-af8a-afb16f2a0ca6",
        ///         "9bce469d-913b-454c-a131-8cf9e494bb74",
        ///         "d441905e-4ebc-465f-961a-06fc52172abe"
        ///     ],
        ///     "calculatedFields":[
        ///         "f572dbac-fcea-4cc3-ac41-272fd88672ab"
        ///     ]
        /// }
        /// The reference names are presented in the response to the columns fetching command
        /// where the columns itself are presented as Guids
        /// </summary>
        [DataMember(Name = "olapSettings", IsRequired = true)]
        public string OlapReportSettings { get; set; }
    }
}
