using FormCustom;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// A report filter box with one drop-down (the user, document-status, introduction and coupon boxes): the pane
    /// collapses it as the other filter boxes do, and the chosen item's value is what the filter takes.
    /// </summary>
    public partial class UcComboFilterNew : UserControl
    {
        private bool _enable = true;

        public UcComboFilterNew()
        {
            try
            {
                InitializeComponent();
                ControlUtilities.Transelate(this);
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 91;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        protected UcComboFilterNew(string title) : this() => UcPane1.Title1 = title.GetTranslate();

        public bool Enable
        {
            get => _enable;
            set
            {
                // As the other filter boxes: enabled exactly when the pane is expanded, the assigned value is ignored.
                _enable = UcPane1.Expand;
                UcPane1.Title2 = _enable ? cmbItems.Text : "غیر فعال".GetTranslate();
            }
        }

        private sealed class Item
        {
            public object Value;
            public string Text;
            public override string ToString() => Text;
        }

        /// <summary>The value of the chosen item; setting it chooses the item of that value (none when absent).</summary>
        protected object SelectedValue
        {
            get => (cmbItems.SelectedItem as Item)?.Value;
            set => cmbItems.SelectedItem = cmbItems.Items.OfType<Item>().FirstOrDefault(q => Equals(q.Value, value));
        }

        protected void SetItems<T>(IEnumerable<T> items, Func<T, object> value, Func<T, string> text, object selected)
        {
            cmbItems.Items.Clear();
            cmbItems.Items.AddRange(items?.Select(q => new Item { Value = value(q), Text = text(q) }).OrderBy(q => q.Text).ToArray() ?? new object[0]);
            if (selected != null)
                SelectedValue = selected;
        }

        protected void SetItems<T>(IEnumerable<T> values, object selected) where T : Enum
            => SetItems(values, q => q, q => q.GetDisplay(), selected);

        /// <summary>
        /// Fills the list read off the UI thread once the form has its handle; disposal or cancel stops it.
        /// </summary>
        protected async Task SetItemsAsync<T>(IEnumerable<T> items, Func<T, object> value, Func<T, string> text, object selected, CancellationToken token)
        {
            while (!(FindForm()?.IsHandleCreated ?? false))
            {
                await Task.Delay(100);
                if (token.IsCancellationRequested || IsDisposed)
                    return;
            }
            BeginInvoke(new Action(() =>
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                SetItems(items, value, text, selected);
            }));
        }

        public event Action OnExpandChanged;
        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;
                Height = UcPane1.Expand ? 91 : 30;
                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        private void cmbItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_enable)
                UcPane1.Title2 = cmbItems.Text;
        }
    }
}
