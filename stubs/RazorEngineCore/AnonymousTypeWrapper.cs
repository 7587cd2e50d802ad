// Stand-in for RazorEngineCore (not served): lets dynamic template code read anonymous models,
// whose properties are internal to the assembly that made them.
using System.Dynamic;
using System.Reflection;

namespace RazorEngineCore
{
    public class AnonymousTypeWrapper : DynamicObject
    {
        private readonly object model;

        public AnonymousTypeWrapper(object model)
        {
            this.model = model;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var property = model.GetType().GetProperty(binder.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (property == null)
            {
                result = null;
                return false;
            }

            result = property.GetValue(model);
            if (result != null && result.IsAnonymous())
            {
                result = new AnonymousTypeWrapper(result);
            }

            return true;
        }
    }
}
