namespace jalneLio.Common.Enums.ScheduledTasks
{
    /// <summary>
    /// Kind of a scheduled (background) task of the server. Stored as short. The values up to 12 and
    /// MockTask are those of jalneLio.Service.Contracts.Data.ScheduledTask.ScheduledTaskType; the
    /// report and later task kinds follow them.
    /// </summary>
    public enum ScheduledTaskType : short
    {
        NotSupportedTask = 0,
        DeleteGuests = 1,
        UpgradeScript = 2,
        ImportGuests = 3,
        CompressJsonFields = 4,
        FullRecalculateCounters = 5,
        IncludeOrganizationInNetwork = 6,
        DeleteCompany = 7,
        TransferNomenclature = 8,
        TransferSystemEvents = 9,
        ReportOrganizationLocationToTransportTask = 10,
        EnableGuestCategoryMasksUsage = 11,
        DisableGuestCategoryMasksUsage = 12,
        DeleteGuestCategory = 13,
        FixMagnetCardDuplicates = 14,
        MarkEmptyGuestsDeletedTask = 15,
        RemoveGuestRegistrations = 16,
        ExportRfmReports = 17,
        CustomerReport = 18,
        CustomerReportStageReport = 19,
        MarkCustomerReport = 20,
        BalanceReport = 21,
        ConsumptionReport = 22,
        ProductReports = 23,
        ProductReportsStageReport = 24,
        VisitAndOrderReport = 25,
        CustomersAndInvoicesReport = 26,
        ProductAnalysisReport = 27,
        PersonalDiscountReport = 28,
        ProfitAndLossReport = 29,
        SalesReportByNodeParts = 30,
        GuestBonusTransactionsReport = 31,
        MockTask = 0x7fff
    }
}
