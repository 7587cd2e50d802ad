/*
 * Renders a compiled Razor template by reading its non-public template type through reflection,
 * creating a fresh instance of it, assigning the model, executing it and returning its output.
 */
using System;
using System.Reflection;
using RazorEngineCore;

namespace LoyaltyProgramEngine.Razor
{
    public static class Extensions
    {
        private const String TemplateTypeField = "templateType";

        public static String Run<T>(this IRazorEngineCompiledTemplate<T> template, Object model = null)
            where T : IRazorEngineTemplate
        {
            if (model != null && model.IsAnonymous())
                //to execute templates with anonymous models they must be wrapped
                model = new AnonymousTypeWrapper(model);

            // Throws when the template's type has no such instance field.
            var typeField = template.GetType().GetField(TemplateTypeField, BindingFlags.NonPublic | BindingFlags.Instance)
                ?? throw new InvalidOperationException();

            var value = typeField.GetValue(template);

            // Each call builds a new instance, so one run's model and output never carry into the
            // next.
            var razorTemplate = (IRazorEngineTemplate)Activator.CreateInstance((Type)value);

            razorTemplate.Model = model;

            razorTemplate.Execute();
            return razorTemplate.Result();
        }
    }
}
