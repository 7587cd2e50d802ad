using Xunit;

// One POS host runs per test process (its endpoints, scheduler and database are process-wide).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
