using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Assistance.ShareInformation
{
    /// <summary>
    /// One line of information to share: its title, its value and its place in the text.
    /// </summary>
    public class clsShareInformation
    {
        public string Title { get; set; }
        public string Value { get; set; }
        public int Ordinal { get; set; }

        public clsShareInformation(string title, string value, int ordinal)
        {
            Title = title;
            Value = value;
            Ordinal = ordinal;
        }
    }

    /// <summary>
    /// Shares details (a bank account's number, Sheba, card...): the user ticks the lines with a
    /// value, the text "title: value" of the ticked lines in their ordinal order is shown and
    /// copied to the clipboard. Written from its callers (frmBankMain, UcCustomerBankInfo).
    /// </summary>
    public class frmShareInformation : AccountingBaseForm
    {
        private readonly CheckedListBox _list = new() { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly TextBox _txt = new() { Dock = DockStyle.Bottom, Height = 90, Multiline = true, ReadOnly = true };
        private readonly List<clsShareInformation> _items;

        public frmShareInformation(string contextGuid, List<clsShareInformation> items) : base(contextGuid)
        {
            _items = (items ?? new List<clsShareInformation>())
                .Where(q => !string.IsNullOrWhiteSpace(q.Value)).OrderBy(q => q.Ordinal).ToList();
            Text = Utilities.GetTranslate("اشتراک گذاری اطلاعات");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 320);
            foreach (var item in _items) _list.Items.Add(item.Title + " : " + item.Value, true);
            _list.ItemCheck += (s, e) => BeginInvoke(new Action(ShowText));
            var copy = new Button { Text = Utilities.GetTranslate("کپی"), Dock = DockStyle.Right, Width = 100 };
            var close = new Button { Text = Utilities.GetTranslate("بستن"), Dock = DockStyle.Left, Width = 100, DialogResult = DialogResult.Cancel };
            copy.Click += Copy_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            buttons.Controls.Add(copy);
            buttons.Controls.Add(close);
            Controls.Add(_list);
            Controls.Add(_txt);
            Controls.Add(buttons);
            CancelButton = close;
            ShowText();
        }

        private string SelectedText() => string.Join(Environment.NewLine,
            _list.CheckedIndices.Cast<int>().Select(i => _items[i].Title + " : " + _items[i].Value));

        private void ShowText() => _txt.Text = SelectedText();

        private void Copy_Click(object sender, EventArgs e)
        {
            try
            {
                var text = SelectedText();
                if (string.IsNullOrEmpty(text)) return;
                Clipboard.SetText(text);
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
