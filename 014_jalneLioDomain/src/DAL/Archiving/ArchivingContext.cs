/*
 * Bundles the inputs of one archiving run for a company: the NHibernate session, the company id,
 * the day to process and an optional day already processed. Both days pass through Validate and
 * are stored as UTC DateTimeOffset values. ArchivingEntityInfo pairs an export data contract
 * instance with the name of its date column.
 */
using System;
using NHibernate;

namespace jalneLio.Domain.DAL.Archiving
{
    public class ArchivingContext
    {
        public ArchivingContext(ISession session, short companyId, DateTime dateToProcess, DateTime? processedDate)
        {
            CompanyId = companyId;
            Session = session;
            DateToProcess = Validate(dateToProcess, nameof(dateToProcess));
            // A null processedDate skips validation and stays null; a present one must pass the
            // same checks as dateToProcess.
            ProcessedDate = processedDate.HasValue ? Validate(processedDate.Value, nameof(processedDate)) : (DateTimeOffset?)null;
        }

        public short CompanyId { get; }
        public DateTimeOffset DateToProcess { get; }
        public DateTimeOffset? ProcessedDate { get; }
        public ISession Session { get; }

        private static DateTime Validate(DateTime date, string paramName)
        {
            if (date.Kind == DateTimeKind.Local)
            {
                throw new ArgumentException(paramName + " has DateTimeKind of 'Local', but must be 'Utc' or 'Unspecified'");
            }

            // Rejects any time of day other than midnight. For example, 10:30:00.000 throws and
            // includes that time in the message, while 00:00:00 passes.
            if (date != date.Date)
            {
                throw new ArgumentException(
                    $"{paramName} contains the time ({date:HH:mm:ss.fff}), but only the date is expected");
            }

            if (date.Kind == DateTimeKind.Unspecified)
            {
                DateTime.SpecifyKind(date, DateTimeKind.Utc);
            }

            // Unspecified values are relabeled as UTC without changing their ticks. Without this,
            // the implicit conversion to DateTimeOffset in the constructor would apply the
            // machine's local offset instead of zero.
            return (date.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(date, DateTimeKind.Utc) : date);
        }
    }

    public class ArchivingEntityInfo
    {
        public ArchivingEntityInfo(jalneLio.Service.Contracts.Data.CompanyExportDataContract dataContractInstance, string dateColumnName)
        {
            DataContractInstance = dataContractInstance;
            DateColumnName = dateColumnName;
            // TypeName comes from the runtime type of the instance, so a derived contract reports
            // its own name. A null instance fails here with a NullReferenceException.
            TypeName = dataContractInstance.GetType().Name;
        }

        public jalneLio.Service.Contracts.Data.CompanyExportDataContract DataContractInstance { get; }
        public string DateColumnName { get; }
        public string TypeName { get; }
    }



}
