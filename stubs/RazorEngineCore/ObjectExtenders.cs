// Stand-in for RazorEngineCore (not served): tells anonymous objects apart.
using System;
using System.Runtime.CompilerServices;

namespace RazorEngineCore
{
    public static class ObjectExtenders
    {
        public static bool IsAnonymous(this object obj)
        {
            var type = obj.GetType();
            return Attribute.IsDefined(type, typeof(CompilerGeneratedAttribute), false)
                   && type.IsGenericType
                   && type.Name.Contains("AnonymousType")
                   && (type.Name.StartsWith("<>") || type.Name.StartsWith("VB$"));
        }
    }
}
