/*
 * Immutable record of one task data item's processing outcome, queued through AddTaskDataToUpdate
 * and copied by snapshots.
 */
using jalneLio.Domain.BO.ScheduledTask;

namespace jalneLio.Domain.DAL
{
    public class TaskDataDto
    {
        public TaskDataDto(
            long taskDataId,
            ScheduledTaskDataProcessingResult processingResult,
            string processingInfo = null)
        {
            this.Id = taskDataId;
            this.ProcessingResult = processingResult;
            this.ProcessingInfo = processingInfo;
        }

        public long Id { get; }

        public ScheduledTaskDataProcessingResult ProcessingResult { get; }

        public string ProcessingInfo { get; }

        /// <summary>
        /// Equality needs the same id, result and info. The hash uses only the id, which stays
        /// consistent because equal objects always share an id; entries with one id but different
        /// results stay distinct in a set.
        /// </summary>
        public override bool Equals(object obj) =>
            obj is TaskDataDto dto &&
            this.Id == dto.Id &&
            this.ProcessingResult == dto.ProcessingResult &&
            this.ProcessingInfo == dto.ProcessingInfo;

        public override int GetHashCode() => this.Id.GetHashCode();

        public TaskDataDto MakeCopy() => new TaskDataDto(this.Id, this.ProcessingResult, this.ProcessingInfo);
    }
}
