/*
 * Example parameters type with no data and no checks: Validate and CheckRuntimeParameters do
 * nothing, so any instance passes both.
 */
using System.Runtime.Serialization;

using JetBrains.Annotations;
using jalneLio.Common.Enums.ScheduledTasks;

namespace jalneLio.Domain.BO.ScheduledTask
{
    /// <summary>
    /// Пример параметров задачи.
    /// </summary>
    [DataContract]
    public class NotSupportedTaskParameters : ScheduledTaskParameters
    {
        #region Construction

        public NotSupportedTaskParameters()
        {
        }

        #endregion

        #region ScheduledTask members

        public override void Validate()
        {
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
        }

        #endregion
    }
}
