/*
 * Builds its field table in code and fills the title and text from the ticket in the constructor.
 * Priority and department are set in `OnLoad`, because the departments come from an asynchronous
 * read of the active parts. The save button and F5 both call `SaveAsync`, which copies the fields
 * back onto the same `TicketBusiness` object and saves it. On error the dialog stays open showing
 * the returned message; otherwise it closes with OK.
 */
using AccountingUi.UC;
using EntityCache.Business.Tickets;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement.Ticket.Ticket
{
    /// <summary>
    /// تیکت: writes the given ticket's title, department (بخش), priority and text, and saves it; OK once saved.
    /// </summary>
    public class frmTicket : CacheBaseForm
    {
        private readonly TicketBusiness _ticket;
        private readonly TextBox txtTitle = new TextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// Binds to each part's `FullName` for display and its `Guid` as the value, so
        /// `SelectedValue` is the part's `Guid`.
        /// </summary>
        private readonly ComboBox cmbPart = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "FullName", ValueMember = "Guid" };
        private readonly ComboBox cmbPriority = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };

        public frmTicket(string contextGuid, TicketBusiness ticket) : base(contextGuid)
        {
            _ticket = ticket ?? throw new ArgumentNullException(nameof(ticket));
            var table = ListFormParts.NewFieldTable(90);
            table.RowCount = 4;
            // The first three rows are fixed at 30 pixels; the fourth takes the remaining height
            // for the multi-line text.
            for (var i = 0; i < 3; i++) table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            ListFormParts.AddRow(table, "عنوان", txtTitle, 0);
            ListFormParts.AddRow(table, "بخش", cmbPart, 1);
            ListFormParts.AddRow(table, "اولویت", cmbPriority, 2);
            ListFormParts.AddRow(table, "شرح", txtDescription, 3);
            var buttons = ListFormParts.NewButtonBar();
            var save = ListFormParts.NewButton("ذخیره (F5)");
            save.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(save);
            Controls.Add(table);
            Controls.Add(buttons);
            ListFormParts.SetDialogLook(this, "تیکت", 520, 360);

            // The list holds every value of the `Priority` enum; the ticket's own value is
            // selected later in `OnLoad`.
            cmbPriority.DataSource = Enum.GetValues(typeof(Priority));
            txtTitle.Text = _ticket.Title;
            txtDescription.Text = _ticket.Description;
            // F5 does the same as the save button, and `Handled` stops the key from being
            // processed further.
            KeyDown += async (s, e) => { if (e.KeyCode == Keys.F5) { e.Handled = true; await SaveAsync(); } };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                cmbPriority.SelectedItem = _ticket.Priority;
                var parts = (await TicketPartBusiness.GetAllAsync(ContextGuid, true))?.ToList();
                if (IsDisposed) return;
                cmbPart.DataSource = parts;
                if (parts?.Any(p => p.Guid == _ticket.PartGuid) == true)
                    cmbPart.SelectedValue = _ticket.PartGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                _ticket.Title = txtTitle.Text.Trim();
                _ticket.Description = txtDescription.Text.Trim();
                // Pattern matching leaves the ticket's old value in place when nothing is
                // selected, for example when the part read returned null.
                if (cmbPriority.SelectedItem is Priority priority) _ticket.Priority = priority;
                if (cmbPart.SelectedValue is Guid part) _ticket.PartGuid = part;
                ReturnedSaveFuncInfo res = await _ticket.SaveAsync(EnSystem.Accounting);
                if (res.HasError)
                {
                    // The dialog stays open so the user can correct the fields and save again.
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
