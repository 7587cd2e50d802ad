/*
 * An entity that maps an original name to an alias, with a priority that defaults to zero. The
 * setters are protected, so values are set through the constructor.
 */
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
    public class UserAliasMapping : BaseEntity
    {
        protected UserAliasMapping()
        { }

        public UserAliasMapping(string originalName, string aliasName, int priority = 0)
        {
            OriginalName = originalName;
            AliasName = aliasName;
            Priority = priority;
        }

        public virtual string OriginalName { get; protected set; }

        public virtual string AliasName { get; protected set; }

        public virtual int Priority { get; protected set; }

        /// <summary>
        /// For example, this gives "A =&gt; B (Priority: 0)".
        /// </summary>
        public override string ToString()
        {
            return $"{OriginalName} => {AliasName} (Priority: {Priority})";
        }
    }
}
