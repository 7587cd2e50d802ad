using System;
using System.IO;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Service.Contracts.Api.Data.Customer;
using jalneLio.Service.Contracts.Api.Data.Customers;
using jalneLio.Service.Contracts.Api.Data.Nomenclature;
using jalneLio.Service.Contracts.Front.Data.ServerStatus;
using Xunit;

namespace Common.Tests.Contracts
{
    public class ContractsTests
    {
        [Fact]
        public void JobStatusGoesOverProtobufWithItsDates()
        {
            // The third argument is the one read back as YesterdaySuccessfulRuns.
            var status = new JobStatusInfo("sync", 3, 5, 1, false, true, true,
                new DateTime(2024, 3, 5, 14, 30, 0), new DateTime(2024, 3, 4, 9, 15, 0));

            JobStatusInfo read;
            using (var stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, status);
                // Rewind, or the deserializer would start reading at the end of the written data.
                stream.Position = 0;
                read = ProtoBuf.Serializer.Deserialize<JobStatusInfo>(stream);
            }

            Assert.Equal("sync", read.Name);
            Assert.Equal(5, read.YesterdaySuccessfulRuns);
            // The successful date comes back as the day only, with its time dropped, while the
            // error date keeps its time.
            Assert.Equal(new DateTime(2024, 3, 5), read.LastSuccessfulDate);
            Assert.Equal(new DateTime(2024, 3, 4, 9, 15, 0), read.LastErrorDate);
        }

        [Fact]
        public void JobStatusWithoutDatesReadsBackWithoutDates()
        {
            var status = new JobStatusInfo("sync", 0, 0, 0, false, true, true, null, null);

            JobStatusInfo read;
            using (var stream = new MemoryStream())
            {
                ProtoBuf.Serializer.Serialize(stream, status);
                stream.Position = 0;
                read = ProtoBuf.Serializer.Deserialize<JobStatusInfo>(stream);
            }

            // Absent dates stay null instead of turning into a default DateTime.
            Assert.Null(read.LastSuccessfulDate);
            Assert.Null(read.LastErrorDate);
        }

        [Fact]
        public void ImportedCustomerTakesAnIsoBirthday()
        {
            // The import contract reads the ISO form yyyy-MM-dd.
            var customer = "{\"phone\":\"+79990001122\",\"birthday\":\"1990-05-17\"}".FromJson<CustomerForImport>();

            Assert.Equal(new DateTime(1990, 5, 17), customer.Birthday);
        }

        [Fact]
        public void ImportedCustomerWithAnEmptyBirthdayHasNone()
        {
            // An empty birthday gives null, not an error.
            var customer = "{\"phone\":\"+79990001122\",\"birthday\":\"\"}".FromJson<CustomerForImport>();

            Assert.Null(customer.Birthday);
        }

        [Fact]
        public void ImportedCustomerWithAnotherBirthdayFormatIsRejected()
        {
            // The day.month.year form is rejected on import, although Customer writes it.
            var thrown = Record.Exception(() => "{\"birthday\":\"17.05.1990\"}".FromJson<CustomerForImport>());

            // Mono's serializer calls OnDeserialized through reflection and wraps what it throws.
            while (thrown?.InnerException != null && !(thrown is ApiException))
            {
                thrown = thrown.InnerException;
            }
            var ex = Assert.IsType<ApiException>(thrown);
            // The exception must carry the BirthdayIsInvalid code, not just be an ApiException.
            Assert.Equal(ErrorCodes.BirthdayIsInvalid.GetErrorCode(), ex.ErrorCode);
        }

        [Fact]
        public void CustomerBirthdayTravelsAsDayMonthYear()
        {
            var json = new Customer { Name = "Ann", Birthday = new DateTime(1990, 3, 5) }.ToJson();

            // The day and month keep their leading zeros, so 5 March 1990 becomes "05.03.1990",
            // and the same form reads back.
            Assert.Contains("\"birthday\":\"05.03.1990\"", json);
            Assert.Equal(new DateTime(1990, 3, 5), json.FromJson<Customer>().Birthday);
        }

        [Fact]
        public void ImageUploadEntityTypeIsReadWithoutRegardToCase()
        {
            var upload = "{\"id\":\"9f1c2d3e-0000-0000-0000-000000000001\",\"entityType\":\"product_level\",\"crmId\":\"c1\",\"image\":\"aGk=\"}".FromJson<SingleImageUpload>();

            // Lower-case snake_case text still maps to ProductLevel.
            Assert.Equal(NomenclatureImageType.ProductLevel, upload.EntityType);
        }

        [Fact]
        public void ImageUploadOfAnUnknownEntityTypeIsNotSupported()
        {
            var upload = "{\"id\":\"9f1c2d3e-0000-0000-0000-000000000001\",\"entityType\":\"folder\",\"crmId\":\"c1\",\"image\":\"aGk=\"}".FromJson<SingleImageUpload>();

            // An unknown type fails only when EntityType is read, not while the JSON is parsed.
            Assert.Throws<NotSupportedException>(() => upload.EntityType);
        }
    }
}
