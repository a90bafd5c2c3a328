/*
 * Covers two tafsil-number requests from a real TafsilNumberClientHub to a raw accounting
 * connection. In each test the accounting side answers one incoming method with a one-item list on
 * its matching response method. The test then checks that the desktop call returns that item with
 * no error. The full report uses "OnGetAllReportAsync" and "GetAllReportResponseAsync". The
 * look-up by calculated number uses "OnGetInfoByCalcNumberAsync" and
 * "GetInfoByCalcNumberAsyncResponseAsync".
 */
using ClientHub.AccountingHubs.Hesab;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    /// <summary>
    /// The tafsil-number relay (017 TafsilNumber hubs): the desktop's request goes to the accounting client and its
    /// answer comes back to the desktop method that asked.
    /// </summary>
    public partial class CallCentreServiceTests
    {
        [Fact]
        public async Task TheTafsilNumberReportReachesTheDesktopThatAskedForIt()
        {
            var accounting = Connect("/TafsilNumberAccountingHub");
            // The report request carries only a token and a transaction name, so the handler binds
            // just those two.
            accounting.On<object, string>("OnGetAllReportAsync", (token, tranName) =>
                accounting.SendAsync("GetAllReportResponseAsync", new List<WebTafsilNumbers> { new WebTafsilNumbers { Title = "Mobile" } }));
            // The accounting connection is started before the desktop is built.
            await accounting.StartAsync();
            var desktop = new TafsilNumberClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/TafsilNumberClientHub", Log.Logger);
            try
            {
                var answer = await desktop.GetAllReportAsync(CancellationToken.None, "tran-5");

                Assert.False(answer.HasError, answer.ErrorMessage);
                // The titles differ between the tests ("Mobile" here, "Office" below), so each
                // test shows its own response method was relayed.
                Assert.Equal("Mobile", Assert.Single(answer.value).Title);
            }
            finally
            {
                await desktop.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }

        [Fact]
        public async Task ATafsilNumberLookUpByCalculatedNumberReachesTheDesktopThatAskedForIt()
        {
            var accounting = Connect("/TafsilNumberAccountingHub");
            // The number is bound as a long. 9121234567 is above int's 2147483647, so a narrower
            // type anywhere on the way could not carry it.
            accounting.On<long, object, string>("OnGetInfoByCalcNumberAsync", (number, token, tranName) =>
                accounting.SendAsync("GetInfoByCalcNumberAsyncResponseAsync", new List<WebTafsilNumbers> { new WebTafsilNumbers { Title = "Office" } }));
            await accounting.StartAsync();
            var desktop = new TafsilNumberClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/TafsilNumberClientHub", Log.Logger);
            try
            {
                var answer = await desktop.GetInfoByCalcNumberAsync(9121234567, CancellationToken.None, "tran-6");

                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal("Office", Assert.Single(answer.value).Title);
            }
            finally
            {
                await desktop.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }
    }
}
