/*
 * Returns the cheque footer text of a refund as an immutable contract.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "refundResult")]
    public sealed class RefundResult
    {
        public RefundResult(string chequeFooter)
        {
            ChequeFooter = chequeFooter;
        }

        [DataMember(Name = "chequeFooter")]
        [Obsolete("???")]
        public string ChequeFooter { get; private set; }

        public override string ToString()
        {
            // A null footer prints as "ChequeFooter: " with nothing after it.
            return string.Format("ChequeFooter: {0}", ChequeFooter);
        }
    }
}
