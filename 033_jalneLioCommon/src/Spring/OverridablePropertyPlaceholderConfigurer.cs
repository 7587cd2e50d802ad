/*
 * Spring placeholder configurer that asks an injected IPropertyPlaceholderSource first. It falls
 * back to the base resolution against props only when that source lacks the placeholder, so values
 * from the source override the base configurer's values.
 */
using System.Collections.Specialized;
using Spring.Objects.Factory.Config;

namespace jalneLio.Common.Spring
{
    public class OverridablePropertyPlaceholderConfigurer : PropertyPlaceholderConfigurer
    {
        private readonly IPropertyPlaceholderSource propertyPlaceholderSource;

        public OverridablePropertyPlaceholderConfigurer(IPropertyPlaceholderSource propertyPlaceholderSource)
        {
            this.propertyPlaceholderSource = propertyPlaceholderSource;
        }

        protected override string ResolvePlaceholder(string placeholder, NameValueCollection props)
        {
            // A key present in the source wins whatever value it holds.
            if (propertyPlaceholderSource.ContainsKey(placeholder))
            {
                return propertyPlaceholderSource.GetValue(placeholder);
            }

            return base.ResolvePlaceholder(placeholder, props);
        }
    }
}
