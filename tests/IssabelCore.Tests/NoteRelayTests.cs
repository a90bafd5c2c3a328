/*
 * Checks that a note asked for by guid through the desktop's NoteClientHub comes back from the
 * accounting side. The raw accounting handler echoes the guid it received in a note titled "Call
 * back". The test then checks both fields on the answer that GetAsync returns.
 */
using ClientHub.AccountingHubs.Note;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    /// <summary>
    /// A note fetched by its guid through the call-centre service (017 NoteClientHub with
    /// NoteAccountingHub) by the desktop's own NoteClientHub: the accounting client's answer comes
    /// back on "OnGetAsync".
    /// </summary>
    public partial class CallCentreServiceTests
    {
        [Fact]
        public async Task TheNoteAskedForByGuidReachesTheDesktop()
        {
            var accounting = Connect("/NoteAccountingHub");
            accounting.On<Guid, object, string>("OnGetAsync", (guid, token, tranName) =>
                accounting.SendAsync("GetResponseAsync", new WebNote { Guid = guid, Title = "Call back" }));
            await accounting.StartAsync();
            var desktop = new NoteClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/NoteClientHub", Log.Logger);
            try
            {
                var asked = Guid.NewGuid();
                var answer = await desktop.GetAsync(asked, CancellationToken.None, "tran-8");

                Assert.False(answer.HasError, answer.ErrorMessage);
                // A fresh guid is echoed back only if the request's guid reached the accounting
                // side unchanged.
                Assert.Equal(asked, answer.value.Guid);
                Assert.Equal("Call back", answer.value.Title);
            }
            finally
            {
                await desktop.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }
    }
}
