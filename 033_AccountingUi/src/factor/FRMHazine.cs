/*
 * Edits expense accounts and amounts in a small right-to-left dialog with two modes that share the
 * same per-row arrays of account ids, name labels and amount boxes. The invoice mode is built
 * through GetFactoryAsync, which lays out five rows with the private constructor and then loads
 * the order's stored accounts and totals. Its OK handler validates every row, writes the accounts
 * back to the order and splits each amount across the order's lines. The production mode edits a
 * single row object in place through its own OK handler and uses only slot zero. In both modes the
 * account picker only fills a slot, and nothing outside the form changes until OK passes
 * validation.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hazine;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid.Base;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// The purchase costs of an invoice (the grid's "هزینه های خرید" menu): up to five costs, each an expense
    /// account and an amount. OK puts the accounts on the order and shares each amount over the lines by
    /// their row sums (the last line takes the rounding rest), into the lines' Hazine1..5 prices. The production
    /// window (FRMTolid) edits one cost row of its sheet with the same dialog.
    /// </summary>
    public class FRMHazine : CacheBaseForm
    {
        /// <summary>
        /// Stays null in the production-row mode, which never wires Ok_Click.
        /// </summary>
        private readonly OrderBusiness _order;
        private readonly IMenuAccess _access;
        /// <summary>
        /// Guid.Empty marks a slot with no account; indexes 0 to 4 map to the order's slots 1 to 5.
        /// </summary>
        private readonly Guid[] _tafsils = new Guid[5];
        private readonly Label[] _names = new Label[5];
        private readonly TextBox[] _amounts = new TextBox[5];

        /// <summary>
        /// Builds only the layout. GetFactoryAsync is the only caller and fills the rows
        /// afterwards, so the arrays must already hold their controls before any value is loaded.
        /// </summary>
        private FRMHazine(string contextGuid, OrderBusiness order, IMenuAccess access) : base(contextGuid)
        {
            _order = order;
            _access = access;
            Text = PacketParser.Utilities.GetTranslate("هزینه های خرید");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 6 };
            for (var i = 0; i < 5; i++)
            {
                var index = i;
                var pick = new Button { Text = "...", Width = 30 };
                _names[i] = new Label { AutoSize = false, Width = 220, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
                _amounts[i] = new TextBox { Width = 120, RightToLeft = RightToLeft.No, TextAlign = HorizontalAlignment.Center };
                pick.Click += (s, e) => PickAccount(index);
                table.Controls.Add(pick, 0, i);
                table.Controls.Add(_names[i], 1, i);
                table.Controls.Add(_amounts[i], 2, i);
            }
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید") };
            ok.Click += Ok_Click;
            // Cancel closes through its DialogResult without touching the order. OK has no
            // DialogResult, so closing is left to Ok_Click.
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel };
            table.Controls.Add(ok, 2, 5);
            table.Controls.Add(cancel, 1, 5);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(420, 200);
        }

        /// <summary>One cost row of a production sheet (FRMTolid): its expense account, amount and description.</summary>
        public FRMHazine(string contextGuid, BaseHazineBusiness row, IMenuAccess access) : base(contextGuid)
        {
            _access = access;
            Text = PacketParser.Utilities.GetTranslate("هزینه تولید");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            _tafsils[0] = row.TafsilGuid ?? Guid.Empty;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3 };
            var pick = new Button { Text = "...", Width = 30 };
            _names[0] = new Label { AutoSize = false, Width = 220, Text = row.TafsilName ?? "", TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            // Amounts are shown and parsed with the invariant culture and no separators, so 1500.5
            // shows as "1500.5" and reads back the same.
            _amounts[0] = new TextBox { Width = 120, RightToLeft = RightToLeft.No, TextAlign = HorizontalAlignment.Center, Text = row.Price.ToString("0.##", CultureInfo.InvariantCulture) };
            var desc = new TextBox { Width = 340, Text = row.Description ?? "" };
            pick.Click += (s, e) => PickAccount(0);
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید") };
            ok.Click += (s, e) =>
            {
                // A missing account, or an unparsable or negative amount, returns silently and
                // keeps the dialog open. An empty box fails to parse here, so a zero must be
                // typed.
                if (_tafsils[0] == Guid.Empty
                    || !decimal.TryParse(_amounts[0].Text.Replace(",", "").Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out var price) || price < 0)
                    return;
                row.TafsilGuid = _tafsils[0];
                row.Price = price;
                row.Description = desc.Text;
                DialogResult = DialogResult.OK;
            };
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel };
            table.Controls.Add(pick, 0, 0);
            table.Controls.Add(_names[0], 1, 0);
            table.Controls.Add(_amounts[0], 2, 0);
            table.Controls.Add(desc, 0, 1);
            table.SetColumnSpan(desc, 3);
            table.Controls.Add(ok, 2, 2);
            table.Controls.Add(cancel, 1, 2);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(420, 110);
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. A slot whose account record is not
        /// found shows an empty name but keeps its id.
        /// </summary>
        public static Task<FRMHazine> GetFactoryAsync(string contextGuid, OrderBusiness order, IMenuAccess access)
        {
            var frm = new FRMHazine(contextGuid, order, access);
            var guids = new[] { order.HazineTafsilGuid1, order.HazineTafsilGuid2, order.HazineTafsilGuid3, order.HazineTafsilGuid4, order.HazineTafsilGuid5 };
            var totals = new[] { order.TotalHazine1, order.TotalHazine2, order.TotalHazine3, order.TotalHazine4, order.TotalHazine5 };
            for (var i = 0; i < 5; i++)
            {
                frm._tafsils[i] = guids[i] ?? Guid.Empty;
                frm._names[i].Text = frm._tafsils[i] == Guid.Empty ? "" : TafsilBusiness.Get(contextGuid, frm._tafsils[i])?.Name ?? "";
                frm._amounts[i].Text = totals[i].ToString("0.##", CultureInfo.InvariantCulture);
            }
            return Task.FromResult(frm);
        }

        private void PickAccount(int index)
        {
            using var frm = new FRMHazineMain(ContextGuid, _access, true);
            // Cancelling or picking nothing keeps the slot's previous account.
            if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedGuid == Guid.Empty) return;
            _tafsils[index] = frm.SelectedGuid;
            _names[index].Text = TafsilBusiness.Get(ContextGuid, frm.SelectedGuid)?.Name ?? "";
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            try
            {
                var amounts = new decimal[5];
                for (var i = 0; i < 5; i++)
                {
                    var text = _amounts[i].Text.Replace(",", "").Trim();
                    // && binds tighter than ||, so an empty box counts as zero and passes.
                    // Unparsable text or a negative value focuses that box and stops without a
                    // message.
                    if (text.Length > 0 && !decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out amounts[i]) || amounts[i] < 0)
                    {
                        _amounts[i].Focus();
                        return;
                    }
                    // A positive amount needs an account. A zero amount may keep one, and that
                    // account is still stored on the order.
                    if (amounts[i] > 0 && _tafsils[i] == Guid.Empty)
                    {
                        MessageBox.Show(this, PacketParser.Utilities.GetTranslate("حساب هزینه را انتخاب کنید"), Text);
                        return;
                    }
                }

                Guid? Account(int i) => _tafsils[i] == Guid.Empty ? (Guid?)null : _tafsils[i];
                _order.HazineTafsilGuid1 = Account(0);
                _order.HazineTafsilGuid2 = Account(1);
                _order.HazineTafsilGuid3 = Account(2);
                _order.HazineTafsilGuid4 = Account(3);
                _order.HazineTafsilGuid5 = Account(4);

                // With no lines, the accounts are saved but no amounts are shared out.
                var lines = _order.ListKala?.ToList();
                var total = lines?.Sum(l => l.RowSum) ?? 0;
                // Every slot is written to every line, so an emptied slot resets that slot's price
                // on each line to zero.
                for (var i = 0; i < 5 && lines?.Count > 0; i++)
                {
                    var rest = amounts[i];
                    for (var j = 0; j < lines.Count; j++)
                    {
                        // Example: an amount of 100 over three lines with row sums 1, 1 and 1
                        // gives the first two lines Math.Round(33.33) = 33 each, and the last
                        // takes the rest, 34. Because the last line takes the rest, the shares
                        // always add up to the amount. A zero total splits the amount equally, and
                        // Math.Round sends halves to the even neighbour.
                        var share = j == lines.Count - 1 ? rest
                            : total == 0 ? Math.Round(amounts[i] / lines.Count) : Math.Round(amounts[i] * lines[j].RowSum / total);
                        rest -= share;
                        SetHazine(lines[j], i, share);
                    }
                }
                // Setting DialogResult closes the modal dialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The exception is only logged, and the dialog stays open.
                Log.Error(ex, "");
            }
        }

        private static void SetHazine(OrderDetailBusiness det, int index, decimal value)
        {
            switch (index)
            {
                case 0: det.Hazine1Price = value; break;
                case 1: det.Hazine2Price = value; break;
                case 2: det.Hazine3Price = value; break;
                case 3: det.Hazine4Price = value; break;
                // Any index other than 0 to 3 lands in Hazine5Price.
                default: det.Hazine5Price = value; break;
            }
        }
    }
}
