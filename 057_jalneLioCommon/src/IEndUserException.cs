/*
 * An error that pairs a message for end users with the underlying exception.
 */
using System;

namespace jalneLio.Common
{
    public interface IEndUserException
    {
        string EndUserMessage { get; }

        Exception BaseException { get; }
    }
}
