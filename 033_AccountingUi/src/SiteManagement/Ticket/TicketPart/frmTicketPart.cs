using AccountingUi.SiteManagement.Ticket.TicketPart.SubForms;
using AccountingUi.UC;
using EntityCache.Business.Tickets;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement.Ticket.TicketPart
{
    /// <summary>
    /// بخش تیکت: the ticket part that the part tree (FrmTicketPartList) inserts or modifies: its name, and the
    /// parts its tickets may be referred to (the access page frm03_TicketPartAccess); saves it, OK once saved.
    /// </summary>
    public class frmTicketPart : CacheBaseForm
    {
        private readonly TicketPartBusiness _part;
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        private readonly frm03_TicketPartAccess _access;

        public frmTicketPart(string contextGuid, TicketPartBusiness part) : base(contextGuid)
        {
            _part = part ?? throw new ArgumentNullException(nameof(part));
            _access = new frm03_TicketPartAccess(contextGuid, part) { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill, Visible = true };
            var table = ListFormParts.NewFieldTable(90);
            table.RowCount = 2;
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            ListFormParts.AddRow(table, "نام", txtName, 0);
            ListFormParts.AddRow(table, EnTicketPartTab.Access.GetDisplay(), _access, 1);
            var buttons = ListFormParts.NewButtonBar();
            var save = ListFormParts.NewButton("ذخیره (F5)");
            save.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(save);
            Controls.Add(table);
            Controls.Add(buttons);
            ListFormParts.SetDialogLook(this, "بخش تیکت", 560, 420);
            txtName.Text = _part.Name;
            KeyDown += async (s, e) => { if (e.KeyCode == Keys.F5) { e.Handled = true; await SaveAsync(); } };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await _access.LoadDataAsync(CancellationToken.None);
        }

        private async Task SaveAsync()
        {
            try
            {
                _part.Name = txtName.Text.Trim();
                await _access.FetchDataAsync(CancellationToken.None);
                ReturnedSaveFuncInfo res = await _part.SaveAsync(EnSystem.Accounting, 1, true);
                if (res.HasError)
                {
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
