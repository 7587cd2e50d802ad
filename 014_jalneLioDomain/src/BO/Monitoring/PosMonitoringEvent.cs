/*
 * Entity that adds no members to BaseEntity and has only a public parameterless constructor.
 */
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Monitoring
{
	public class PosMonitoringEvent : BaseEntity
	{
        public PosMonitoringEvent() { }
    }
}
