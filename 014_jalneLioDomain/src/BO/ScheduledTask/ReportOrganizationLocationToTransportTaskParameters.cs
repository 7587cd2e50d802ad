/*
 * Parameters holding one CRM id and an optional array of them, with no validation or runtime
 * checks. Callers get the usable ids through TryGetNotEmptyCrmIds.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using JetBrains.Annotations;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.BO.ScheduledTask
{
    [DataContract]
    public class ReportOrganizationLocationToTransportTaskParameters : ScheduledTaskParameters
    {
        #region Properties

        [DataMember]
        public string CrmId { get; set; }

        [DataMember]
        [CanBeNull]
        public string[] CrmIds { get; set; }

        #endregion

        #region Public

        /// <summary>
        /// A non-empty array takes precedence, with blank entries dropped. CrmIds ["a", " "] gives
        /// ["a"]. A null or empty array falls back to CrmId: "x" gives ["x"]. CrmIds [" "] gives an
        /// empty result and false, with no fallback to CrmId.
        /// </summary>
        public bool TryGetNotEmptyCrmIds(out string[] crmIds)
        {
            crmIds = CrmIds.IsNullOrEmpty() 
                ? CrmId.IsNullOrWhiteSpace() ? Array.Empty<string>() : new [] {CrmId} 
                : CrmIds.Where(x => !x.IsNullOrWhiteSpace()).ToArray();

            return crmIds.Length > 0;
        }

        #endregion

        #region ScheduledTaskParameters

        public override void Validate()
        {
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
        }

        #endregion
    }
}
