/*
 * Describes where a guest registration came from and formats it for storage. SourceOfChange picks
 * which optional ids and user names ToStorageString writes, and the others are ignored. Unknown
 * builds a new instance on each access, with only the source set.
 */
namespace jalneLio.Domain.BO
{
    using System;
    using Common.Enums;

    public sealed class GuestRegistrationSourceDetails
    {
        public SourceOfChange SourceOfChange { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? PosId { get; set; }
        public string TerminalId { get; set; }
        public Guid? ApiLoginId { get; set; }
        public string ApiLoginUserName { get; set; }
        public Guid? BizLoginId { get; set; }
        public string BizLoginUserName { get; set; }
        public static GuestRegistrationSourceDetails Unknown => new GuestRegistrationSourceDetails { SourceOfChange = SourceOfChange.Unknown };

        /// <summary>
        /// For example, a Pos source with TerminalId "T1" and no PosId yields "PosId: , TerminalId:
        /// T1", because null values format as empty. A source value with no case throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string ToStorageString()
        {
            switch (this.SourceOfChange)
            {
                case SourceOfChange.Pos:
                    return $"PosId: {PosId}, TerminalId: {TerminalId}";
                case SourceOfChange.Api:
                    return $"ApiLoginId: {ApiLoginId}, ApiUserName: {ApiLoginUserName}";
                case SourceOfChange.DaldeZaWeb:
                    return $"BizLoginId: {BizLoginId}, BizUserName: {BizLoginUserName}";
                // Writes OrganizationId under the RmsId label.
                case SourceOfChange.Rms:
                    return $"RmsId: {OrganizationId}";
                case SourceOfChange.MigrationTool:
                    return $"OrganizationId: {OrganizationId}, BizLoginId: {BizLoginId}, BizUserName: {BizLoginUserName}";
                case SourceOfChange.Wallet:
                    return "Wallet";
                case SourceOfChange.Unknown:
                    return "Unknown";
                default:
                    throw new ArgumentOutOfRangeException(nameof(SourceOfChange), this.SourceOfChange, null);
            }
        }
    }
}
