#region Using

using jalneLio.Common.Enums.ScheduledTasks;

#endregion

namespace jalneLio.Domain.BO.ScheduledTask
{
    /// <summary>
    /// Пример задания, которое не поддерживается.<br />
    /// Можно скоппировать и реализовать положенные в основу методы.<br />
    /// </summary>
    public class NotSupportedTask : ScheduledTask<NotSupportedTaskParameters>
    {
        #region Construction

        /// <summary>
        /// Конструктор для инициализации из БД. 
        /// </summary>
        protected NotSupportedTask()
        {
        }

        #endregion

        #region ScheduledTask members

        /// <summary>
        /// Тип задания.
        /// </summary>
        public override ScheduledTaskType TaskType => ScheduledTaskType.NotSupportedTask;

        #endregion
    }
}
