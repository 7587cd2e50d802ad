using Xunit;

// DaldeZaLogManager is process-wide and the storage tests set the process's S3 endpoint.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
