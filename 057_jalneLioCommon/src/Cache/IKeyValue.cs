namespace jalneLio.Common.Cache
{
    /// <summary>
    /// TKey is contravariant, so an IKeyValue&lt;object, V&gt; can be used where an
    /// IKeyValue&lt;string, V&gt; is expected.
    /// </summary>
    public interface IKeyValue<in TKey, TValue>
    {
        TValue this[TKey key] { get; set; }

        /// <remarks>The name has to differ from "Add"</remarks>
        void Insert(TKey key, TValue value);

        void Remove(TKey key);
    }
}
