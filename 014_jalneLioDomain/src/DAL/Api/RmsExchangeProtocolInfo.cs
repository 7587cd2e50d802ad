/*
 * Records a protocol version number for one organization and exchange type, with Id and Revision
 * for IRevision; all its properties are freely settable.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.RmsExchange;


namespace jalneLio.Domain.DAL.Api
{
    public class RmsExchangeProtocolInfo : IRevision
    {
        public Guid Id { get; set; }
        public long Revision { get; set; }
        public Guid OrganizationId { get; set; }
        public RmsExchangeType RmsExchangeType { get; set; }
        public int Version { get; set; }

        public RmsExchangeProtocolInfo() { }
    }
}
