/*
 * Edits one account's code, name and description in a dialog. A derived form calls Bind to fill
 * the fields and supply its save delegate. The Save button or F5 runs SaveAsync, which passes the
 * trimmed values to that delegate. Errors from the save are shown and the form stays open; a clean
 * save closes it with OK.
 */
using FormCustom;
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.UC
{
    /// <summary>
    /// What the small account editors share (حساب کل، معین، تفصیلی، صندوق، بانک): the code, name and description of
    /// one account, and a Save (F5) that hands them to the account's own save; OK once saved, the save's errors shown.
    /// </summary>
    public class CodeNameEditForm : AccountingBaseForm
    {
        /// <summary>
        /// Maximum is long.MaxValue so the cast back to long in SaveAsync always fits; Minimum
        /// stays at its default of 0.
        /// </summary>
        private readonly NumericUpDown numCode = new NumericUpDown { Dock = DockStyle.Fill, Maximum = long.MaxValue };
        private readonly TextBox txtName = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox txtDescription = new TextBox { Dock = DockStyle.Fill, Multiline = true };
        /// <summary>
        /// Set only by Bind; while it is null, Save does nothing.
        /// </summary>
        private Func<long, string, string, Task<ReturnedSaveFuncInfo>> _save;

        protected CodeNameEditForm(string contextGuid, string title) : base(contextGuid)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "کد", numCode, 0);
            AddRow(table, "نام", txtName, 1);
            AddRow(table, "توضیحات", txtDescription, 2);
            var buttons = ListFormParts.NewButtonBar();
            var save = ListFormParts.NewButton("ذخیره (F5)");
            save.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(save);
            Controls.Add(table);
            Controls.Add(buttons);
            ListFormParts.SetDialogLook(this, title, 440, 260);
            // F5 is caught here even when a child control has focus, because SetDialogLook turns
            // on KeyPreview.
            KeyDown += async (s, e) => { if (e.KeyCode == Keys.F5) { e.Handled = true; await SaveAsync(); } };
        }

        /// <summary>Shows the account's values and what saves the edited ones.</summary>
        protected void Bind(long code, string name, string description, Func<long, string, string, Task<ReturnedSaveFuncInfo>> save)
        {
            // Negative codes are shown as 0, since a Value below Minimum (0) would throw; for
            // example, -5 becomes 0.
            numCode.Value = Math.Max(0, code);
            txtName.Text = name;
            txtDescription.Text = description;
            _save = save;
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control, int row)
        {
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(caption), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, 0, row);
            table.Controls.Add(control, 1, row);
        }

        private async Task SaveAsync()
        {
            try
            {
                if (_save == null) return;
                // The texts are trimmed before saving, so " Cash " is stored as "Cash".
                var res = await _save((long)numCode.Value, txtName.Text.Trim(), txtDescription.Text.Trim());
                if (res.HasError)
                {
                    // The form returns without closing, so the user can correct the values and
                    // save again.
                    await this.ShowInvokedReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the form stays open with no message.
                Log.Error(ex, "");
            }
        }
    }
}
