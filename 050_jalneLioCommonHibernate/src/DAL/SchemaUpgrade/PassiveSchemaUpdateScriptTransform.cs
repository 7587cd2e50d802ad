/*
 * Schema-script transform that returns its statement unchanged; a null, empty or whitespace script
 * throws ArgumentNullException in the constructor, so GetResult never returns a blank one.
 */
namespace jalneLio.Common.Hibernate.DAL.SchemaUpgrade
{
    using System;

    using Domain;

    public class PassiveSchemaUpdateScriptTransform : ISchemaUpdateScriptTransform
    {
        private readonly string updateScript;

        public PassiveSchemaUpdateScriptTransform(string updateScript)
        {
            if (string.IsNullOrWhiteSpace(updateScript))
            {
                throw new ArgumentNullException("updateScript");
            }

            this.updateScript = updateScript;
        }

        public string GetResult()
        {
            return this.updateScript;
        }
    }
}
