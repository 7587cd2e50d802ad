/*
 * ApplicationException subtype with a message-only constructor and no log level.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class OrganizationNotFoundException : ApplicationException
    {
        public OrganizationNotFoundException(string message) : base(message)
        { }
    }
}
