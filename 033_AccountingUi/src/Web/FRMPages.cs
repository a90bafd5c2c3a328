/*
 * Edits one stored page of text under _key. OnLoad fetches the text into TxtContent, and Save
 * sends it back under the same key with a local time stamp. Only a confirmed save closes the
 * window with DialogResult.OK. Every call carries the login, source and device kept in the fields,
 * built by Args as in WebListForm. Service errors appear in a right-aligned box, and exceptions
 * are logged.
 */
using System;
using System.Net;
using System.Windows.Forms;
using AccountingUi.SiteManagement.ApiConsumers;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using Serilog;

namespace AccountingUi.Web
{
    /// <summary>
    /// One fixed page of the site (about us, contact us), stored on the site under its key: its text is read when the
    /// window opens and saved (F5) back under the same key. The page's address (url) shows at the top; a click opens
    /// it in the browser.
    /// </summary>
    public class FRMPages : CacheBaseForm
    {
        private readonly ENSource _source;
        private readonly long _androidIme;
        private readonly string _key;
        private readonly string _userName;
        private readonly string _passWord;
        private readonly TextBox TxtContent;

        public FRMPages(string contextGuid, ENSource source, long androidIme, string title, string url, string key,
            string userName, string passWord) : base(contextGuid)
        {
            _source = source;
            _androidIme = androidIme;
            _key = key;
            _userName = userName;
            _passWord = passWord;
            var lnkUrl = new LinkLabel { Dock = DockStyle.Top, Text = url ?? "", Height = 24 };
            // A blank address is ignored. Otherwise the system opens it with its default handler.
            lnkUrl.LinkClicked += (s, e) => { if (!string.IsNullOrWhiteSpace(lnkUrl.Text)) System.Diagnostics.Process.Start(lnkUrl.Text); };
            TxtContent = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, AcceptsReturn = true, AcceptsTab = true };
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ذخیره (F5)");
            var btnCancel = ListFormParts.NewButton("انصراف (Esc)");
            btnSave.Click += (s, e) => Save();
            btnCancel.Click += (s, e) => Close();
            buttons.Controls.AddRange(new Control[] { btnSave, btnCancel });
            // The order of these adds matters for docking. The fill box is added first, so it is
            // laid out last and takes the space the controls added after it leave.
            Controls.Add(TxtContent);
            Controls.Add(lnkUrl);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, title, 800, 560);
            // Escape closes without saving, so unsaved changes are lost.
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F5) Save();
                else if (e.KeyCode == Keys.Escape) Close();
            };
        }

        private WebApiBaseEventArgs<T> Args<T>(T key) => new WebApiBaseEventArgs<T>(key, _userName, _passWord, _source, _androidIme);

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var response = await PageApiConsumer.GetAsync(Args(_key));
                // The window may have closed while the call ran. In that case the text box is left
                // alone.
                if (IsDisposed)
                    return;
                if (response?.HttpClietnStatusCode == HttpStatusCode.OK)
                    TxtContent.Text = response.Data ?? "";
                else
                    ShowMessage(response?.Description ?? "ارتباط با سرویس سایت برقرار نشد", MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void Save()
        {
            try
            {
                // Modified takes the local clock, not UTC.
                var response = await PageApiConsumer.SaveAsync(Args(new WebApplicationSetting { Name = _key, Val = TxtContent.Text, Modified = DateTime.Now }));
                // Success needs both an OK status and Data true. On any failure the window stays
                // open with its text, so nothing typed is lost.
                if (response?.HttpClietnStatusCode != HttpStatusCode.OK || !response.Data)
                {
                    ShowMessage(response?.Description ?? "ارتباط با سرویس سایت برقرار نشد", MessageBoxIcon.Error);
                    return;
                }
                ShowMessage("صفحه با موفقیت ثبت شد", MessageBoxIcon.Information);
                // Setting DialogResult lets a caller using ShowDialog see that the page was saved.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The window stays open after an exception.
                Log.Error(ex, "");
            }
        }

        private void ShowMessage(string text, MessageBoxIcon icon)
            => MessageBox.Show(this, text, Text, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
    }
}
