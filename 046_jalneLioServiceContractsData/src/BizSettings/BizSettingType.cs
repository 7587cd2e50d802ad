/*
 * Tells how a biz setting's stored value is to be read, whether as plain text, a number, a list or
 * a structured value.
 */
namespace jalneLio.Service.Contracts.Data.BizSettings
{
    public enum BizSettingType
    {
        String = 0,
        ListOfCompanyIds = 1,
        CompanyExportBatchSizes = 2,
        CompanyImportLogByDataTypes = 3,
        ListOfLogins = 4,
        Int = 5,
        EncryptionParameters = 6
    }
}
