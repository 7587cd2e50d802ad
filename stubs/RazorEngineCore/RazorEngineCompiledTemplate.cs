// Stand-in for RazorEngineCore (not served): holds the compiled template type and runs it.
using System;

namespace RazorEngineCore
{
    public class RazorEngineCompiledTemplate<T> : IRazorEngineCompiledTemplate<T> where T : IRazorEngineTemplate
    {
        // The name is read by reflection by callers (as in the library): keep it.
        private readonly Type templateType;

        internal RazorEngineCompiledTemplate(Type templateType)
        {
            this.templateType = templateType;
        }

        public string Run(object model = null)
        {
            if (model != null && model.IsAnonymous())
            {
                model = new AnonymousTypeWrapper(model);
            }

            var template = (T)Activator.CreateInstance(templateType);
            template.Model = model;
            template.Execute();
            return template.Result();
        }
    }
}
