using System;

namespace jalneLio.Common.Converter
{
    /// <summary>
    /// Names the class that implements the marked contract interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public sealed class ContractImplementedByAttribute : Attribute
    {
        public ContractImplementedByAttribute(Type implementationType)
        {
            ImplementationType = implementationType;
        }

        public Type ImplementationType { get; }
    }
}
