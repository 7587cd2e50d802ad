using System;
using jalneLio.Domain.BO.Archive;
using Xunit;

namespace Domain.Tests
{
    public class ArchiveDataProcessingTests
    {
        /// <summary>
        /// A run that finishes part of the range leaves the rest to be picked up again, and so does a completed
        /// entry whose target date moves on.
        /// </summary>
        [Fact]
        public void UnfinishedRangeIsPickedUpAgain()
        {
            var gathering = new StatisticsGathering(7, null, new DateTime(2024, 1, 3, 0, 0, 0, DateTimeKind.Utc));

            gathering.SetStarted();
            gathering.SetCompleted(new DateTime(2024, 1, 2, 0, 0, 0, DateTimeKind.Utc));
            Assert.True(gathering.ShouldBeProcessed);

            gathering.SetStarted();
            gathering.SetCompleted();
            Assert.False(gathering.ShouldBeProcessed);
            gathering.SetDateToProcess(new DateTime(2024, 1, 4, 0, 0, 0, DateTimeKind.Utc));
            Assert.True(gathering.ShouldBeProcessed);
        }
    }
}
