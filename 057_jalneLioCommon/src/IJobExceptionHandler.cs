/*
 * Receives job exceptions and keeps the last one passed in.
 */
using System;

namespace jalneLio.Common
{
    public interface IJobExceptionHandler
    {
        void Fire(Exception ex);

        Exception LastException { get; }
    }
}
