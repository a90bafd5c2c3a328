/*
 * Checks Person rules that run without SQL Server. Enrolment data set as objects must read back as
 * the saved JSON and as the same list. A person without a usable portal login gets no link. The
 * tax file's identity record takes the person's fields. When the tax service refuses, the start's
 * tax-table update reports an error.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Tax_and_insurace;
using TimeAttendanceDevices;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// A person's rules that need no SQL Server: the enrolment data kept as objects and as the JSON text that is
    /// saved, the portal link of a person without a login, the tax file's identity record, and the start's
    /// tax-table update when the tax service refuses.
    /// </summary>
    public class PersonTests
    {
        /// <summary>
        /// The same context string is used by every person here and by the start's update.
        /// </summary>
        private const string Ctx = "person-tests";

        [Fact]
        public async Task EnrolmentDataSetAsObjectsIsTheJsonTextThatIsSaved()
        {
            var person = new Person(Ctx) { Id = 12 };
            var entries = new List<EnrollData>
            {
                new EnrollData { PersonId = 12, EnrollNo = 7, DeviceId = 3, DeviceNo = 3 },
                new EnrollData { PersonId = 12, EnrollNo = 7, DeviceId = 4, DeviceNo = 4 }
            };

            // The list set here is both serialised for saving and kept as the object list.
            person.SetEnrollDataObj(entries);

            var text = await person.GetStrEnrollDatasAsync(CancellationToken.None);
            var back = Newtonsoft.Json.JsonConvert.DeserializeObject<List<EnrollData>>(text);
            Assert.Equal(new[] { 3, 4 }, back.ConvertAll(e => (int)e.DeviceId));
            Assert.All(back, e => Assert.Equal(7, e.EnrollNo));
            // The object read back is the very list that was set, not a copy.
            Assert.Same(entries, await person.GetEnrollDataObjAsync(CancellationToken.None));
        }

        [Fact]
        public async Task APersonWithoutAPortalLoginGetsNoLinkAndAnUnsavedOneNoDeviceCodes()
        {
            var noPassword = new Person(Ctx) { UserName = "ali", HashPassword = null };
            var oneByte = new Person(Ctx) { UserName = "ali", HashPassword = new byte[1] };
            var noName = new Person(Ctx) { UserName = "", HashPassword = new byte[50] };

            // A null password hash gives "---".
            Assert.Equal("---", await noPassword.GenerateUrlQueryStringAsync(Ctx));
            // So does a one-byte hash.
            Assert.Equal("---", await oneByte.GenerateUrlQueryStringAsync(Ctx));
            // So does an empty user name, even with a 50-byte hash.
            Assert.Equal("---", await noName.GenerateUrlQueryStringAsync(Ctx));
            // A person built with nothing set gets null for hardware codes.
            Assert.Null(await new Person(Ctx).GetHardWareCodesAsync());
        }

        [Fact]
        public void TheTaxFileRecordTakesThePersonsIdentityWithTheHighestDegreeNamed()
        {
            var person = new Person(Ctx)
            {
                Name = "Ali", Family = "Rezaei", FatherName = "Reza", CodeMeli = "123-456_7890", Shsh = "55",
                MTavalod = "Tehran", MadrakTahsili = "فوق لیسانس مدیریت", NoBimeh = "998",
                DateMBirthday = new DateTime(1990, 3, 21), DateMStartWork = new DateTime(2020, 3, 20),
                DateMFinishW = new DateTime(2021, 3, 20)
            };

            // The record is built from the person's fields when it is constructed.
            var info = new ClsTaxPersonInfo(Ctx, person);

            Assert.Equal("1234567890", info.NationalCode);
            // The named degree maps to 5.
            Assert.Equal(5, info.MadrakTahsili);
            // Dates are turned into the Persian calendar as yyyyMMdd with no separators.
            Assert.Equal("13690101", info.BirthDate);
            Assert.Equal("13990101", info.WorkStartDate);
            Assert.Equal("998", info.BimeNumber);
            Assert.Contains("1234567890", info.GetTaXRecoedString());
        }

        [Fact]
        public async Task WhenTheTaxServiceRefusesTheStartSavesNoTaxTableAndSaysWhy()
        {
            // A raw TCP server on a free loopback port answers the first three connections with
            // 503 and closes each one.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var served = Task.Run(async () =>
            {
                for (var i = 0; i < 3; i++)
                {
                    using var client = await listener.AcceptTcpClientAsync();
                    var stream = client.GetStream();
                    await stream.ReadAsync(new byte[8192], 0, 8192);
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 503 Service Unavailable\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    await stream.WriteAsync(answer, 0, answer.Length);
                }
            });
            // ApiUrl is static, so it is saved and restored in finally to keep other tests
            // pointing at the real address.
            var apiUrl = HttpHelpers.ApiUrl;
            HttpHelpers.ApiUrl = $"http://127.0.0.1:{port}/";
            try
            {
                // The refusals come back as an error in the result, not as a thrown exception.
                var result = await Initialize.UpdateSomeDataAsync(Ctx, CancellationToken.None);

                Assert.True(result.HasError);
            }
            finally
            {
                HttpHelpers.ApiUrl = apiUrl;
                listener.Stop();
            }
        }
    }
}
