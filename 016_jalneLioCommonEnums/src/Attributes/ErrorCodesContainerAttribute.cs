/*
 * Marks a type that holds error codes with the name of its error type, as LoyaltyError is marked
 * "Workflow".
 */
using System;

namespace jalneLio.Common.Enums.Attributes
{
    public class ErrorCodesContainerAttribute : Attribute
    {
        public string ErrorTypeName { get; }

        public ErrorCodesContainerAttribute(string errorTypeName)
        {
            ErrorTypeName = errorTypeName;
        }
    }
}
