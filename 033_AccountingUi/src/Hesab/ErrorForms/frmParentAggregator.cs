using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// One window over several result windows (the checks' error lists, the report backups, the success page): each
    /// form of the list shows on a tab of its own, in the list's order, its title marked with its state where that
    /// is an error or a warning. Closing the window closes them all.
    /// </summary>
    public class frmParentAggregator : CacheBaseForm
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill, RightToLeftLayout = true };

        /// <summary>The same window over result windows handed as cached forms (the data-check actions).</summary>
        public frmParentAggregator(string contextGuid, List<Tuple<CacheBaseForm, short, ReturnedState>> forms)
            : this(contextGuid, forms?.Select(f => f == null ? null : Tuple.Create((Form)f.Item1, f.Item2, f.Item3)).ToList())
        {
        }

        public frmParentAggregator(string contextGuid, List<Tuple<Form, short, ReturnedState>> forms) : base(contextGuid)
        {
            ListFormParts.SetLook(this, "نتیجه بررسی", 1000, 640, centerParent: false);
            Controls.Add(tabs);
            foreach (var item in (forms ?? new List<Tuple<Form, short, ReturnedState>>()).Where(q => q?.Item1 != null && !q.Item1.IsDisposed))
            {
                var frm = item.Item1;
                var page = new TabPage(Title(frm.Text, item.Item3));
                frm.TopLevel = false;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.Dock = DockStyle.Fill;
                page.Controls.Add(frm);
                tabs.TabPages.Add(page);
                frm.Show();
            }
            FormClosed += (s, e) =>
            {
                foreach (var frm in tabs.TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<Form>()).ToList())
                    frm.Close();
            };
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private static string Title(string text, ReturnedState state)
        {
            switch (state)
            {
                case ReturnedState.Error:
                case ReturnedState.Failed:
                    return $"{PacketParser.Utilities.GetTranslate("خطا")}: {text}";
                case ReturnedState.Warning:
                    return $"{PacketParser.Utilities.GetTranslate("هشدار")}: {text}";
                default:
                    return text;
            }
        }
    }
}
