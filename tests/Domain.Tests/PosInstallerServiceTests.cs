using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Service.Misc.PosInstaller;
using Xunit;

namespace Domain.Tests
{
    public class PosInstallerServiceTests
    {
        /// <summary>
        /// With no installer address the factory serves the installer from the local file; the update info it
        /// gives a venue's POS carries the installer's signature, which the matching public key verifies, and the
        /// update time 03:00 in the venue's time zone; a CRM id of no venue is refused.
        /// </summary>
        [Fact]
        public async Task UpdateInfoOfLocalInstallerIsSignedWithServerKey()
        {
            using (var services = new DomainServices())
            {
                var organizationId = Guid.NewGuid();
                services.SessionManager.CallInNewTransaction(session =>
                {
                    session.CreateSQLQuery("insert into Companies (Id) values (:id)").SetInt16("id", 7).ExecuteUpdate();
                    return session.CreateSQLQuery(
                            "insert into Organizations (Id, Revision, Name, IsActive, CrmId, CompanyId, TimeZoneId) " +
                            "values (:id, 1, :name, 1, :crmId, 7, :timeZoneId)")
                        .SetGuid("id", organizationId)
                        .SetString("name", "Venue")
                        .SetString("crmId", "CRM-1")
                        .SetString("timeZoneId", "UTC")
                        .ExecuteUpdate();
                });

                var installerPath = CommonConstants.PosInstallerLocation.Value;
                File.Copy(typeof(PosInstallerServiceTests).Assembly.Location, installerPath, true);
                var (privateKey, publicKey) = SecurityHelper.GenerateRsaKeyPair();
                var service = new PosInstallerServiceFactory(privateKey, "http://127.0.0.1/", null, null,
                    new SharedSettings<bool>(true), new SharedSettings<bool>(false)).Create();
                // The installer is read on a background task that the service starts.
                for (var i = 0; i < 100 && service.PosInstallerInfo == null; i++)
                {
                    Thread.Sleep(100);
                }

                var updateInfo = await service.GetPosUpdateInfoAsync("CRM-1");

                Assert.Equal(new Version(3, 4, 5), service.PosInstallerInfo.Version);
                Assert.True(new SecurityHelper.RsaVerifier(publicKey).Verify(File.ReadAllBytes(installerPath), updateInfo.Signature));
                Assert.Equal(SystemTime.UtcNow.Date.AddHours(3), DateTime.Parse(updateInfo.UtcTimeToUpdate, null, System.Globalization.DateTimeStyles.RoundtripKind));
                // A CRM id no venue has is refused.
                var error = await Assert.ThrowsAsync<ApiException>(() => service.GetPosUpdateInfoAsync("CRM-2"));
                Assert.Equal(ErrorCodes.CrmIdNotFound.GetErrorCode(), error.ErrorCode);
                File.Delete(installerPath);
            }
        }
    }
}
