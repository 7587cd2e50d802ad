/*
 * Holds one wallet statistics record: a CrmId string, integer Value and FeatureId, and a Date.
 * Fields are set through the four-argument constructor or one by one after the empty one.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.BraratroWalletStatistics
{
    public class BraratroWalletStatisticsInfo : BaseEntity
    {
        public BraratroWalletStatisticsInfo()
        {
        }
        
        public BraratroWalletStatisticsInfo(string crmId, int value, int featureId, DateTime date)
        {
            CrmId = crmId;
            Value = value;
            FeatureId = featureId;
            Date = date;
        }

        public virtual string CrmId { get; set; }

        public virtual int Value { get; set; }

        public virtual int FeatureId { get; set; }

        public virtual DateTime Date { get; set; }
    }
}
