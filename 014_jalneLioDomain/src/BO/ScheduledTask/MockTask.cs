using jalneLio.Common.Enums.ScheduledTasks;
using System;

namespace jalneLio.Domain.BO.ScheduledTask
{
    /// <summary>
    /// Задание для тестов.
    /// </summary>
    public class MockTask : ScheduledTask<MockTaskParameters>
    {
        #region Construction

        /// <summary>
        /// Конструктор для инициализации из БД.
        /// </summary>
        protected MockTask()
        {
        }

        #endregion

        #region ScheduledTask members

        /// <summary>
        /// Type key that links the stored task to this class.
        /// </summary>
        public override ScheduledTaskType TaskType => ScheduledTaskType.MockTask;

        /// <summary>
        /// Delay after a failure used by this test task, the same value as
        /// MockTaskParameters.DefaultDelayAfterFail.
        /// </summary>
        public override Int32 GetDefaultDelayAfterFail => 100;

        #endregion
    }
}
