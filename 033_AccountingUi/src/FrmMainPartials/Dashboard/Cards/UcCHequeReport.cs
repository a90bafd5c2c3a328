/*
 * Draws one row of the dashboard's cheque and instalment list and raises events for its owner.
 * Init fills six equal-width label cells. With a null item these are headers; otherwise they hold
 * the item's values, followed by a context menu of its allowed actions and four fixed commands.
 * Each fixed command raises its event with the item's Guid and Type. Clicking the party name
 * raises OnTafsilSelected with the party's Guid.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.Entities;

namespace AccountingUi.FrmMainPartials.Dashboard.Cards
{
    /// <summary>
    /// One row of the dashboard's list of cheques and instalments due (Init with null gives the
    /// header row): type, number, date, party, amount and state; the party opens its turnover, the
    /// row's menu offers the operations its state allows (each asks for the detail account it
    /// needs, through SelectTafsilGuid) and show voucher, edit, payment notice and remove.
    /// </summary>
    public class UcCHequeReport : UserControl
    {
        private readonly TableLayoutPanel _row = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 6, RowCount = 1 };
        private BedehiTalabReportBusiness _item;

        public string ContextGuid { get; private set; }

        public event Func<HesabType?, BedehiTalabAction, Task> SelectTafsilGuid;
        public event Action<Guid> OnTafsilSelected;
        public event Func<Guid, EnBedehiTalabType, Task> OnEdit;
        public event Func<Guid, EnBedehiTalabType, Task> OnElamPardakht;
        public event Func<Guid, EnBedehiTalabType, Task> OnRemove;
        public event Func<Guid, EnBedehiTalabType, Task> OnShowSanad;

        public UcCHequeReport()
        {
            Height = 26;
            RightToLeft = RightToLeft.Yes;
            // Each of the six columns gets 100/6, about 16.67 percent of the width.
            for (var i = 0; i < 6; i++)
                _row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / 6));
            Controls.Add(_row);
        }

        public void Init(string contextGuid, BedehiTalabReportBusiness item)
        {
            ContextGuid = contextGuid;
            _item = item;
            // Old cells are cleared so Init can be called again on the same control.
            _row.Controls.Clear();
            if (item == null)
            {
                foreach (var title in new[] { "نوع", "شماره", "تاریخ", "طرف حساب", "مبلغ", "وضعیت" })
                    _row.Controls.Add(Cell(title, true));
                // The header row returns before any party link or menu is built.
                return;
            }
            _row.Controls.Add(Cell(item.TypeName, false));
            _row.Controls.Add(Cell(item.Number, false));
            _row.Controls.Add(Cell(item.DateSh, false));
            var party = Cell(item.TafsilName, false);
            party.Cursor = Cursors.Hand;
            party.ForeColor = Color.RoyalBlue;
            party.Click += (s, e) => OnTafsilSelected?.Invoke(item.TafsilGuid);
            _row.Controls.Add(party);
            // N0 formats with group separators and no decimals, so 1234567.8 shows as "1,234,568".
            _row.Controls.Add(Cell(item.Price.ToString("N0"), false));
            _row.Controls.Add(Cell(item.StatusStr, false));

            var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            // A null Actions list is treated as empty, leaving only the fixed commands.
            foreach (var action in item.Actions ?? new System.Collections.Generic.List<BedehiTalabAction>())
            {
                var a = action;
                menu.Items.Add(PacketParser.Utilities.GetDisplay(a.Operation), null, async (s, e) =>
                {
                    if (SelectTafsilGuid != null)
                        await SelectTafsilGuid(a.Params?.IsTasfsilGuidRequered == true ? a.Params.TafsilType : null, a);
                });
            }
            // The separator is added only when action items come before the fixed commands.
            if (menu.Items.Count > 0)
                menu.Items.Add(new ToolStripSeparator());
            // The event is passed through a delegate that reads it at click time, so subscribers
            // added after Init are still called.
            AddItem(menu, "نمایش سند", () => OnShowSanad);
            AddItem(menu, "ویرایش", () => OnEdit);
            AddItem(menu, "اعلام پرداخت", () => OnElamPardakht);
            AddItem(menu, "حذف", () => OnRemove);
            ContextMenuStrip = menu;
            // Each label gets the menu too, since a right-click on a label would not show the
            // parent's menu.
            foreach (Control c in _row.Controls)
                c.ContextMenuStrip = menu;
        }

        private void AddItem(ContextMenuStrip menu, string text, Func<Func<Guid, EnBedehiTalabType, Task>> handler)
        {
            menu.Items.Add(PacketParser.Utilities.GetTranslate(text), null, async (s, e) =>
            {
                var h = handler();
                // Nothing happens when the event has no subscriber or no item is set.
                if (h != null && _item != null)
                    await h(_item.Guid, _item.Type);
            });
        }

        /// <summary>
        /// Header text is translated. Data text is shown as given, with null shown as an empty
        /// string.
        /// </summary>
        private static Label Cell(string text, bool header) => new Label
        {
            Text = header ? PacketParser.Utilities.GetTranslate(text) : text ?? "",
            Dock = DockStyle.Fill,
            TextAlign = System.Drawing.ContentAlignment.MiddleRight,
            Font = header ? new Font(SystemFonts.DefaultFont, FontStyle.Bold) : SystemFonts.DefaultFont
        };
    }
}
