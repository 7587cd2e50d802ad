using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CompanyExport;
using jalneLio.Service.Contracts.CompanyExport.Data;
using jalneLio.Service.Contracts.Data;
using jalneLio.Service.Contracts.Data.AdminActions;
using jalneLio.Service.Contracts.Data.DeliveryIntegration;
using jalneLio.Service.Contracts.Data.RequestsValidation;
using Xunit;
using PosProgram = Quarimex.Pos.Contracts.Data.Program;

namespace Contracts.Tests
{
    public class ServiceContractsTests
    {
        [Fact]
        public void ValidationResultKeepsItsSubtypeOverProtobufAndDataContract()
        {
            var uocId = Guid.NewGuid();
            RequestValidationResult result = new UpdateUocIdResult { IsSuccess = true, Message = "moved", UocId = uocId };

            RequestValidationResult proto;
            using (var stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, result);
                stream.Position = 0;
                proto = ProtoBuf.Serializer.Deserialize<RequestValidationResult>(stream);
            }

            RequestValidationResult xml;
            var serializer = new DataContractSerializer(typeof(RequestValidationResult), new[] { typeof(UpdateUocIdResult) });
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, result);
                stream.Position = 0;
                xml = (RequestValidationResult)serializer.ReadObject(stream);
            }

            foreach (var read in new[] { proto, xml })
            {
                var update = Assert.IsType<UpdateUocIdResult>(read);
                Assert.True(update.IsSuccess);
                Assert.Equal("moved", update.Message);
                Assert.Equal(uocId, update.UocId);
            }
        }

        [Fact]
        public void DeliveryPaymentTypeKeepsItsCodeOverProtobuf()
        {
            var data = new DeliveryIntegrationApiData(new OrderType[0], new[] { new PaymentType("Cash", "CASH", null) },
                new MenuFolder[0], new DeliveryTerminal[0]);

            using (var stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, data);
                stream.Position = 0;
                data = ProtoBuf.Serializer.Deserialize<DeliveryIntegrationApiData>(stream);
            }

            Assert.Equal("CASH", data.PaymentTypes.Single().Code);
        }

        [Fact]
        public void ExportRecordGivesEveryListedPropertyWithItsDeclaredType()
        {
            var campaign = new MarketingCampaign
            {
                Id = Guid.NewGuid(), Revision = 7, CompanyId = 3, Name = "Happy hour", IsActive = true,
                PeriodFrom = new DateTime(2024, 1, 1), HoldCampaignId = Guid.NewGuid(),
                BraratroWebPromotionType = BraratroWebPromotionType.HappyHourPromotion
            };
            var types = campaign.GetPropertyTypes();

            Assert.Equal(campaign.GetPropertyNames().OrderBy(n => n), types.Keys.OrderBy(n => n));
            foreach (var name in campaign.GetPropertyNames())
            {
                var value = campaign.GetPropertyValue(name);
                if (value != null)
                    Assert.Equal(Nullable.GetUnderlyingType(types[name]) ?? types[name], value.GetType());
            }
            Assert.Equal("Happy hour", campaign.GetPropertyValue("Name"));
            Assert.Equal(7L, campaign.GetPropertyValue("Revision"));
            Assert.Throws<ArgumentOutOfRangeException>(() => campaign.GetPropertyValue("Unknown"));
        }

        [Fact]
        public void PosProgramServiceFromReadsBackUnchangedInANonUtcZone()
        {
            // Mono reads TZ again once the cached local zone is cleared.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Yekaterinburg");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var program = new PosProgram { ServiceFrom = "2024-01-01T00:00:00" };
                var again = new PosProgram { ServiceFrom = program.ServiceFrom };

                Assert.Equal("2024-01-01T00:00:00", program.ServiceFrom);
                Assert.Equal(program.ServiceFromDate, again.ServiceFromDate);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void WorkTimeParsesRangesAndItsSpecialDays()
        {
            var days = OrganizationWorkTime.ConvertWorkTime("09:30-18:00;00:00-24:00;00:00-00:00");

            Assert.Equal(TimeSpan.FromHours(9.5), days[0].From);
            Assert.Equal(TimeSpan.FromHours(18), days[0].To);
            Assert.Equal("09:30-18:00", days[0].ToString());
            Assert.True(days[1].AllDay);
            Assert.True(days[2].DayOff);
        }

        [Fact]
        public void WorkTimeWithABadEndKeepsNoStart()
        {
            var day = OrganizationWorkTime.Parse("09:00-25:70");

            Assert.Null(day.From);
            Assert.Null(day.To);
            Assert.Equal(string.Empty, day.ToString());
        }
    }
}
