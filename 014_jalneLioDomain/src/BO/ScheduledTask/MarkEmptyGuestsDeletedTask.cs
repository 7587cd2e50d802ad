/*
 * Task type bound to MarkEmptyGuestsDeletedTaskParameters that offers only a protected constructor
 * for loading from the database and reports its fixed task type.
 */
using jalneLio.Common.Enums.ScheduledTasks;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class MarkEmptyGuestsDeletedTask : ScheduledTask<MarkEmptyGuestsDeletedTaskParameters>
    {
        #region Construction

        /// <summary>
        /// Конструктор для инициализации из БД. 
        /// </summary>
        protected MarkEmptyGuestsDeletedTask()
        {
        }

        #endregion

        #region ScheduledTask overriding

        public override ScheduledTaskType TaskType => ScheduledTaskType.MarkEmptyGuestsDeletedTask;

        #endregion
    }
}
