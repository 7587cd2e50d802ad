/*
 * Records a health status string and its date under a long id.
 */
namespace jalneLio.Domain.BO
{
    using System;
    using Common.Domain.BO.DB;

    public class HealthCheck : BaseGenericEntity<long>
    {
        public virtual DateTime Date { get; protected set; }
        public virtual string Status { get; protected set; }

        protected HealthCheck()
        { }

        public HealthCheck(string status, DateTime date)
        {
            this.Status = status;
            this.Date = date;
        }

        /// <summary>
        /// Overridden to do nothing, so no id is produced here, and Id keeps whatever value it is
        /// given elsewhere.
        /// </summary>
        public override void GenerateIdIfEmpty() { }
    }
}
