/*
 * Mutable pair of Guids; the parameterless constructor leaves both Key and Value as Guid.Empty.
 */
using System;

namespace jalneLio.Domain.DAL
{
    public class GuidPair
    {
        public GuidPair() { }

        public GuidPair(Guid key, Guid value)
        {
            Key   = key;
            Value = value;
        }

        public Guid Key { get; set; }

        public Guid Value { get; set; }
    }
}
