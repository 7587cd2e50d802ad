/*
 * Persisted screenshot of an application-market entry with a name, description and URL; the
 * constructor sets all four values, including the owning application, and every property remains
 * publicly settable.
 */
using jalneLio.Common.Domain.BO.DB;
namespace jalneLio.Domain.BO.ApplicationMarket
{
    public class ApplicationScreenshot : BaseEntity
    {
        protected ApplicationScreenshot() { }

        public ApplicationScreenshot(Application application, string name, string url, string description)
        {
            Application = application;
            Name = name;
            Url = url;
            Description = description;
        }

        public virtual string Name { get; set; }

        public virtual string Description { get; set; }

        public virtual string Url { get; set; }
        
        public virtual Application Application { get; set; }
    }
}
