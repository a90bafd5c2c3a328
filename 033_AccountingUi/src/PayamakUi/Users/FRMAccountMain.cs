using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.UC;
using ClientHub.AccountingHubs;
using FormCustom.Cache;
using PacketParser.Payamak.Entities;
using Serilog;

namespace PayamakUi.Users
{
    /// <summary>
    /// The SMS accounts (web panels and GSM lines) that the SMS service holds, to pick the one the accounting
    /// program sends from (the settings window's SMS tab). Enter, a double click or Select closes with OK and
    /// SmsAccount holds the row's account. The list comes from the SMS service's hub of this context.
    /// </summary>
    public class FRMAccountMain : CacheBaseForm
    {
        private readonly DataGridView DGrid;

        public BaseSmsNetAccount SmsAccount { get; private set; }

        /// <summary>The same account, under the name the attendance program's settings and department windows read.</summary>
        public BaseSmsNetAccount SelectedAcount => SmsAccount;

        public FRMAccountMain(string contextGuid) : base(contextGuid)
        {
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Choose(); };
            var buttons = ListFormParts.NewButtonBar();
            var btnSelect = ListFormParts.NewButton("انتخاب (Enter)");
            btnSelect.Click += (s, e) => Choose();
            buttons.Controls.Add(btnSelect);
            Controls.Add(DGrid);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "حساب های پیامک", 640, 420);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    Choose();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var client = PayamakClientHubInstances.GetInstance(ContextGuid)?.SmsNetAccount;
                if (client == null)
                {
                    this.ShowMessage("سرویس پیامک در دسترس نیست");
                    return;
                }
                var ret = await client.GetAllAsync(CancellationToken.None);
                if (IsDisposed)
                    return;
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در دریافت حساب های پیامک");
                    return;
                }
                DGrid.DataSource = (ret.value ?? Enumerable.Empty<BaseSmsNetAccount>().ToList())
                    .Select(q => new Row { Item = q, Id = q.Id, Title = q.Title, Type = q.Type.ToString(), Description = q.Description })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Choose()
        {
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            SmsAccount = row.Item;
            DialogResult = DialogResult.OK;
        }

        private sealed class Row
        {
            public BaseSmsNetAccount Item { get; set; }
            [DisplayName("کد")] public int Id { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("نوع")] public string Type { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
