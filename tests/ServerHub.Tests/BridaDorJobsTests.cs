using System;
using System.Threading.Tasks;
using BridaDor.bussiness;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using SharedActivation;
using CLSSMS = SharedActivation.CLSSMS;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>
    /// Jobs of the main server's business classes (050) and of the activation layer's SMS (034) that run
    /// without SQL Server or an SMS provider: their own checks before any query or send.
    /// </summary>
    public class BridaDorJobsTests
    {
        [Fact]
        public async Task SmsPanelAndSenderAreCheckedBeforeSending()
        {
            var lk = new WebLkInfo { LKSerial = 123456 };
            Assert.Contains("sender number is null or empty!", (await CLSSMS.SendSmsAsync(lk, "  ", "3000", null)).ErrorMessage);
            Assert.Contains("panel is null or rmpty!", (await CLSSMS.SendSmsAsync(lk, "0912", null, null)).ErrorMessage);
            Assert.False((await CLSSMS.SendSmsAsync(lk, "0912-000", "panel 3000", null)).HasError);

            // A lock with no serial gets no activation message: nothing is built, so nothing is sent.
            var ret = await CLSSMS.SendActivationCodeAsync(new WebLkInfo { LKSerial = 0 }, "1234567890", "09000000000", null);
            Assert.Contains("message is null or empty!", ret.ErrorMessage);
        }

        [Fact]
        public void DeliveryRowIsSavedOnlyOnTheCallersConnection()
        {
            var row = new WebEntitiesDeliveryStatus { Guid = Guid.NewGuid(), DepId = 1, EntityPart = EntityPart.News, SenderHashId = 7 };
            // Neither a transaction nor a connection: refused before any SQL is built.
            Assert.Throws<ArgumentNullException>(() => CLSEntitiesDeliveryStatus.Save(row));
            Assert.Throws<ArgumentNullException>(() => CLSEntitiesDeliveryStatus.Save(null, cn: new System.Data.SqlClient.SqlConnection()));
        }

        [Fact]
        public async Task NewerCoresReadsReachTheirQueriesAndTakeTheirOwnErrorPaths()
        {
            // No database is set here: each read reaches its connection and answers as its class does on an error
            // (null where its siblings give null, the error itself where they rethrow), none refuses the call.
            Server.Core.IDalTafsil tafsil = ClsTafsil.TafsilInstance;
            Server.Core.IDalEntitiesDeliveryStatus delivery = CLSEntitiesDeliveryStatus.EntitiesDeliveryStatusInstance;
            Server.Core.IDalContactsUs contactUs = CLSContactUs.ContactUsInstance;
            Server.Core.IDalProductVahed vahed = CLSPrdVahed.PrdVahedInstance;
            Assert.Null(await tafsil.GetTafsilFromAllDepartments(Guid.NewGuid(), default));
            Assert.Null(await delivery.GetAllAsync(1, 7, 2, default));
            Assert.Null(await delivery.GetAllPartitionsAsync(1, 7, default));
            await Assert.ThrowsAsync<InvalidOperationException>(() => contactUs.LoadDataAsync(1, 5));
            await Assert.ThrowsAsync<InvalidOperationException>(() => vahed.GetAsync(1, "kg"));

            // A depot transfer read by a list of statuses, and a product's pictures read through its part's files.
            Server.Core.IDalDepEnteghal depEnteghal = CLSDepEnteghal.DepEnteghalInstance;
            Server.Core.IDalFileInfo files = CLSFileInfo.FileInfoInstance;
            Assert.Null(await depEnteghal.GetAllAsync(1, new System.Collections.Generic.List<ReadStatus> { ReadStatus.Unread }, 10, default));
            Assert.Empty(await files.GetProductPicsAsync(1, Guid.NewGuid(), default, false));
        }

        [Fact]
        public async Task DevicePunchReachesTheLogSaveAndReportsItsFailure()
        {
            // A device listener's punch goes through the repository's own save; with no database the failure comes back
            // in the result, not as an exception, so the listener goes on.
            PacketParser.Attendance.InterFaces.IDalSaveAttLogOnPerson punches = BridaDor.bussiness.Attendance.AttendaceLogOnPersonePersistenseRepository.AttendaceLogOnPersoneInstance;
            var punch = new PacketParser.Entities.Attendance.WebAttLogOnPerson { Guid = Guid.NewGuid(), PersonNo = 12, DeviceId = 3, DateTimeLogM = DateTime.Now };
            Assert.True((await punches.SaveAsync("ctx", punch, default)).HasError);
        }

        [Fact]
        public void TimeFormatErrorIsReportedOnlyWhenItsMessageNamesTheMarkedVersion()
        {
            var error = new CLSErrorLogSum { Source = ENSource.Accounting, Version = "6.4.8", ClassName = "Utilities", FuncName = "GetTimeFormat",
                ExceptionMessage = "مقداری که باعث شده خطا ایجاد شود: 1403/13/01 V:6.4.8" };
            Assert.True(error.CanSend2Telegram());
            error.ExceptionMessage = "مقداری که باعث شده خطا ایجاد شود: 1403/13/01";
            Assert.False(error.CanSend2Telegram());
        }

        [Fact]
        public void HyperLinkSaveFailureReachesTheCaller()
        {
            // The save handler answers each entry by whether this call throws; with no database it must not report success.
            Server.Core.IDalHyperLink links = CLSHyperLink.HyperLinkInstance;
            Assert.Throws<InvalidOperationException>(() => links.Save(1, new[] { new WebHyperLink { Title = "Home", Url = "/" } }));
        }
    }
}
