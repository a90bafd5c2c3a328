/*
 * Edits one ticket part: its name, its target group chosen from the ticket targets, and its access
 * settings on an embedded frm03_TicketPartAccess page. The constructor builds the layout and fills
 * the name. OnLoad loads the access page and the target list. SaveAsync writes the name, the
 * target and the access page back into the same TicketPartBusiness and then saves it. The window
 * closes with OK only after a save without errors.
 */
using AccountingUi.SiteManagement.Ticket.TicketPart.SubForms;
using AccountingUi.UC;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement.Ticket.TicketPart
{
    /// <summary>
    /// بخش تیکت: the ticket part that the part tree (FrmTicketPartList) inserts or modifies: its name, and the
    /// members' group (ticket target) it sends to, and the parts its tickets may be referred to (the access page frm03_TicketPartAccess); saves it, OK once saved.
    /// </summary>
    public class frmTicketPart : CacheBaseForm
    {
        /// <summary>
        /// The part passed in is edited in place and is the same instance the access page works on,
        /// so both write into one object before the save.
        /// </summary>
        private readonly TicketPartBusiness _part;
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        private readonly ComboBox cmbTarget = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Title", ValueMember = "Guid" };
        private readonly frm03_TicketPartAccess _access;

        public frmTicketPart(string contextGuid, TicketPartBusiness part) : base(contextGuid)
        {
            _part = part ?? throw new ArgumentNullException(nameof(part));
            // The access page is hosted as a child control (TopLevel false) filling the table's
            // third row, and it receives the same part instance.
            _access = new frm03_TicketPartAccess(contextGuid, part) { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill, Visible = true };
            var table = ListFormParts.NewFieldTable(90);
            // The name and target rows have a fixed height of 30 pixels, and the third row takes
            // all the remaining height for the access page.
            table.RowCount = 3;
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            ListFormParts.AddRow(table, "نام", txtName, 0);
            ListFormParts.AddRow(table, "گروه اعضا", cmbTarget, 1);
            ListFormParts.AddRow(table, EnTicketPartTab.Access.GetDisplay(), _access, 2);
            var buttons = ListFormParts.NewButtonBar();
            var save = ListFormParts.NewButton("ذخیره (F5)");
            save.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(save);
            Controls.Add(table);
            Controls.Add(buttons);
            ListFormParts.SetDialogLook(this, "بخش تیکت", 560, 420);
            txtName.Text = _part.Name;
            // F5 saves just like the button, and Handled stops the key from being processed
            // further.
            KeyDown += async (s, e) => { if (e.KeyCode == Keys.F5) { e.Handled = true; await SaveAsync(); } };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The access page loads before the targets are fetched, and any exception from
                // either step is caught below.
                await _access.LoadDataAsync(CancellationToken.None);
                var targets = (await TicketTargetBusiness.GetAllAsync(ContextGuid))?.ToList();
                // The window may have closed during the awaits, so binding to a disposed combo is
                // skipped.
                if (IsDisposed) return;
                cmbTarget.DataSource = targets;
                // The stored target is selected only when it appears in the fetched list.
                // Otherwise the combo keeps the item that the binding selected.
                if (targets?.Any(t => t.Guid == _part.TargetGuid) == true)
                    cmbTarget.SelectedValue = _part.TargetGuid;
            }
            catch (Exception ex)
            {
                // A failed load is logged only, and the window stays open with whatever was
                // filled.
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                _part.Name = txtName.Text.Trim();
                // TargetGuid is overwritten only when the selected value is a Guid; with no
                // selection, the part keeps its earlier target.
                if (cmbTarget.SelectedValue is Guid target) _part.TargetGuid = target;
                // The access page must write into _part before SaveAsync, or its edits would not
                // be saved.
                await _access.FetchDataAsync(CancellationToken.None);
                ReturnedSaveFuncInfo res = await _part.SaveAsync(EnSystem.Accounting, 1, true);
                // On error the message is shown and the window stays open, so the user can correct
                // the values and save again.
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
                // An exception is logged, no DialogResult is set, and the window stays open.
                Log.Error(ex, "");
            }
        }
    }
}
