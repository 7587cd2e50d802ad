using Xunit;

namespace Sync.Tests
{
    /// <summary>
    /// The test classes that drive one POS synced with the stand-in's sample data; each test uses
    /// orders and guests of its own.
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class PosCollection : ICollectionFixture<HttpSyncFixture>
    {
        public const string Name = "POS synced over HTTP";
    }
}
