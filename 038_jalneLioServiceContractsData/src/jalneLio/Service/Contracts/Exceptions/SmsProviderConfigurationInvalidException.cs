/*
 * An exception with no members of its own, told apart only by its type.
 */
using System;

namespace jalneLio.Service.Contracts.Exceptions
{
    public class SmsProviderConfigurationInvalidException : Exception
    {
    }
}
