/*
 * Names the error type of an error-code enum, such as Workflow or Transport.
 */
using System;

namespace jalneLio.Common.Enums.Attributes
{
    public class ErrorCodesContainerAttribute : Attribute
    {
        public ErrorCodesContainerAttribute(string errorTypeName)
        {
            ErrorTypeName = errorTypeName;
        }

        public string ErrorTypeName { get; }
    }
}
