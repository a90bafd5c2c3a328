/*
 * Tests for two settings pages, the ticket part access page, a received cheque panel, a website
 * news call and the AI model list. The page tests follow one order: build the page, read Handle,
 * set a WindowContext for it, Show, call LoadDataAsync when the page must be filled, and then call
 * FetchDataAsync. FetchDataAsync writes the page's values back into the object the test then
 * reads. The AI tests cover grouping models by provider and a download from a local HttpListener,
 * with HttpHelpers.ApiUrl pointed at it and put back in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Advanced;
using AccountingUi.Setting.Setting.Forms;
using AccountingUi.SiteManagement.Ticket.TicketPart.SubForms;
using EntityCache.Business;
using EntityCache.Business.Tickets;
using PacketParser;
using PacketParser.AI;
using PacketParser.Entities;
using PacketParser.Entities.MetaData.Ticket;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The automatic voucher settings page, the ticket part's access page and the AI model list.</summary>
    public class SettingsTicketAndAITests
    {
        [Fact]
        public void The_automatic_voucher_page_writes_an_account_left_unchosen_as_empty_over_the_stored_one()
        {
            var cache = Run(LocalStore.OpenAsync());
            var setting = new AccGlobalSettings();
            // A random moein account is stored in the settings before the page is opened.
            setting.CodeSetting.SellCoding.Credit_MoeinGuid_Product = Guid.NewGuid();
            using var page = new frm17_AutoSanadSetting(cache.ContextGuid, setting, new UserSettings());
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            // FetchDataAsync runs without LoadDataAsync, so the account picker was never filled.
            // Its empty choice must then overwrite the stored Guid with Guid.Empty.
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.Equal(Guid.Empty, setting.CodeSetting.SellCoding.Credit_MoeinGuid_Product);
        }

        [Fact]
        public void The_website_news_item_with_no_website_account_saved_says_so()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The local store holds no website account, so the call must fail before it does
            // anything else.
            var res = Run(AccountingUi.Web.CLSWeb.Web_Pages_NewsAsync(cache.ContextGuid, NewsType.News, null));
            Assert.True(res.HasError);
            // The message must contain this phrase; HasError alone would also pass for any other
            // failure.
            Assert.Contains("نام کاربری و رمز عبور", res.GetErrorMessage());
        }

        [Fact]
        public void The_customers_page_saves_back_the_rules_and_captions_it_showed()
        {
            var cache = Run(LocalStore.OpenAsync());
            var setting = new AccGlobalSettings();
            // Two rules get different states, and the suggestion type and a caption are given too,
            // so each one can be checked after the round trip.
            setting.Customers.Customer_WithoutNumber = ReturnedState.Warning;
            setting.Customers.Customer_WithoutZip = ReturnedState.Error;
            setting.Customers.SuggestionType = EnSuggestionType.NextBiggest;
            setting.Customers.HomeTell = "تلفن خانه";
            using var page = new frm18_CustomersSetting(cache.ContextGuid, setting, new UserSettings());
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            Run(page.LoadDataAsync(CancellationToken.None));
            // The object is changed after the page has loaded. The NextBiggest assert below
            // therefore shows that FetchDataAsync writes the page's own controls back, not
            // whatever the object already holds.
            setting.Customers.SuggestionType = EnSuggestionType.No;
            Run(page.FetchDataAsync(CancellationToken.None));

            Assert.Equal(ReturnedState.Warning, setting.Customers.Customer_WithoutNumber);
            Assert.Equal(ReturnedState.Error, setting.Customers.Customer_WithoutZip);
            // Customer_WithoutName was never set here, so Successful is the value the page writes
            // back for it.
            Assert.Equal(ReturnedState.Successful, setting.Customers.Customer_WithoutName);
            Assert.Equal(EnSuggestionType.NextBiggest, setting.Customers.SuggestionType);
            Assert.Equal("تلفن خانه", setting.Customers.HomeTell);
        }

        [Fact]
        public void The_ticket_part_access_page_clears_the_parts_settings_when_no_part_is_ticked()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The part starts with one allowed part Guid in its metadata.
            var part = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), MetaData = new TicketPartMetaData { ValidPartGuidList = new List<Guid> { Guid.NewGuid() } } };
            using var page = new frm03_TicketPartAccess(cache.ContextGuid, part);
            _ = page.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(page));
            page.Show();
            Run(page.LoadDataAsync(CancellationToken.None));
            // Nothing is ticked between load and fetch, so the fetch sees an empty choice.
            Run(page.FetchDataAsync(CancellationToken.None));

            // When no part is ticked, the whole MetaData is dropped, not just left with an empty
            // list.
            Assert.Null(part.MetaData);
        }

        [Fact]
        public void Saving_the_access_page_before_its_part_list_loaded_keeps_the_stored_access()
        {
            var cache = Run(LocalStore.OpenAsync());
            var allowed = Guid.NewGuid();
            var part = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), MetaData = new TicketPartMetaData { ValidPartGuidList = new List<Guid> { allowed } } };
            using var page = new frm03_TicketPartAccess(cache.ContextGuid, part);
            // Here there is no Handle, no Show and no LoadDataAsync before the fetch, so the
            // page's part list was never loaded.
            Run(page.FetchDataAsync(CancellationToken.None));

            // The single stored Guid must be exactly what is left.
            Assert.Equal(new[] { allowed }, part.MetaData.ValidPartGuidList);
        }

        [Fact]
        public void The_received_cheque_panel_opens_the_Sayadi_fields_for_a_Sayadi_cheque_only()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var form = new Form();
            var panel = new AccountingUi.Khazane.UserControls.UcReceptionCheque();
            form.Controls.Add(panel);
            // The panel's load comes back to the window's own thread, whose messages the waits below run.
            _ = form.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            form.Show();
            // The panel is set up for a new received cheque whose status is Mojod.
            Run(panel.InitAsync(cache.ContextGuid, new ReceptionCheckBusiness(cache.ContextGuid) { Status = ENUMCheck.Mojod }));
            var type = (ComboBox)panel.Controls.Find("cmbChequeType", true).Single();
            var sayadi = panel.Controls.Find("txtChequeMSayadiIdentity", true).Single();
            // SelectedValue can only match an item once the type list has loaded, so the test
            // waits for at least one item.
            WaitFor(() => type.Items.Count > 0);

            // The values are cast to short to match the type of the combo's item values, since a
            // boxed int would not equal them.
            type.SelectedValue = (short)EnChequeType.Sayadi;
            Assert.True(sayadi.Enabled);
            type.SelectedValue = (short)EnChequeType.Traditional;
            Assert.False(sayadi.Enabled);
        }

        [Fact]
        public void The_AI_model_list_names_each_provider_once_and_none_for_an_empty_list()
        {
            // Provider A appears twice and B once.
            var models = new List<WebAIModel> { new() { Provider = "A" }, new() { Provider = "A" }, new() { Provider = "B" } };

            // Duplicates collapse to one entry per provider, in the order of their first
            // appearance: A and then B.
            Assert.Equal(new[] { "A", "B" }, clsAIModels.GetAllProviders(models, CancellationToken.None).Select(q => q.Provider));
            // An empty list gives null, not an empty result.
            Assert.Null(clsAIModels.GetAllProviders(new List<WebAIModel>(), CancellationToken.None));
        }

        [Fact]
        public void The_AI_models_downloaded_from_the_server_are_kept_in_the_local_settings()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Port 0 asks the system for a free port. The probe is stopped at once so that the
            // HttpListener can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var asked = "";
            // The server task answers a single request; GetContext blocks until it arrives.
            var serve = Task.Run(() =>
            {
                var ctx = listener.GetContext();
                // The request path is recorded so the test can check which API route the download
                // called.
                asked = ctx.Request.Url.AbsolutePath;
                var answer = Encoding.UTF8.GetBytes("[{\"Name\":\"m1\",\"Provider\":\"P\"}]");
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            });
            // ApiUrl is static and shared with other tests, so its value is kept here and restored
            // in finally even if an assert fails.
            var apiUrl = HttpHelpers.ApiUrl;
            try
            {
                HttpHelpers.ApiUrl = $"http://127.0.0.1:{port}/";
                // Off the test's thread: a window context an earlier test left on it would hold the download's continuations.
                var res = Run(Task.Run(() => clsAIModels.GetAllFromServerAsync(cache.ContextGuid)));

                Assert.False(res.HasError);
                Assert.Equal("/AIModel/GetAll", asked);
                // The stored list is also read off the test's thread. It must hold exactly one
                // model, with the provider from the served JSON.
                Assert.Equal("P", Assert.Single(Run(Task.Run(() => LocalSettingBusiness.GetAIModelsAsync(cache.ContextGuid)))).Provider);
            }
            finally
            {
                HttpHelpers.ApiUrl = apiUrl;
                listener.Stop();
            }
        }
    }
}
