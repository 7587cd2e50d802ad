/*
 * Two kinds of link between a specific login info and a POS id, sharing one base; the unconfirmed
 * kind also records its creation time.
 */
using jalneLio.Common;
using System;

namespace jalneLio.Domain.BO.DaldeZa
{
    public class SpecificLoginInfoToPosIdLink : AbstractSpecificLoginInfoToPosIdLink
    {
        protected SpecificLoginInfoToPosIdLink() { }

        public SpecificLoginInfoToPosIdLink(SpecificLoginInfo sli, Guid posId) : base(sli, posId) { }
    }

    public class UnconfirmedSpecificLoginInfoToPosIdLink : AbstractSpecificLoginInfoToPosIdLink
    {
        protected UnconfirmedSpecificLoginInfoToPosIdLink() { }

        public UnconfirmedSpecificLoginInfoToPosIdLink(SpecificLoginInfo sli, Guid posId) : base(sli, posId)
        {
            // Set only by this constructor; the protected one leaves the default value.
            WhenCreated = SystemTime.NowOffset;
        }

        public virtual DateTimeOffset WhenCreated { get; protected set; }
    }
}
