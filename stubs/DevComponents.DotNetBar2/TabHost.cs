// Stand-in for DevComponents DotNetBar (not served by any registry): the common part of the tab
// controls and the ribbon. A container whose header is a WinForms ToolStrip holding the tab items;
// the panel attached to the selected tab is shown and the panels of the other tabs are hidden.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A tab item: a strip item with the panel it shows.</summary>
    internal interface ITabItem
    {
        Control AttachedPanel { get; }
    }

    /// <summary>Container with a tab strip on top and the panels of its tabs below.</summary>
    public abstract class TabStripHost : ContainerControl
    {
        internal readonly ToolStrip Strip;
        private BaseItem _selected;
        private int _pendingIndex = -1;
        private bool _expanded = true;

        protected TabStripHost()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = true };
            Strip.ItemAdded += (s, e) => OnItemsChanged();
            Strip.ItemRemoved += (s, e) => { if (e.Item == _selected) _selected = null; OnItemsChanged(); };
            Controls.Add(Strip);
        }

        /// <summary>The tab items in strip order.</summary>
        internal List<BaseItem> TabItems
        {
            get
            {
                var list = new List<BaseItem>();
                foreach (ToolStripItem i in Strip.Items) if (i is ITabItem && i is BaseItem b) list.Add(b);
                return list;
            }
        }

        internal BaseItem SelectedItem => _selected;

        internal int SelectedIndex
        {
            get => _selected == null ? -1 : TabItems.IndexOf(_selected);
            set
            {
                var items = TabItems;
                if (value >= 0 && value < items.Count) SelectItem(items[value]);
                else _pendingIndex = value;
            }
        }

        /// <summary>Whether the panels are shown (a folded ribbon shows only its strip).</summary>
        internal bool PanelsExpanded
        {
            get => _expanded;
            set { _expanded = value; UpdatePanels(); }
        }

        internal void SelectItem(BaseItem item)
        {
            if (item == _selected) { UpdatePanels(); return; }
            BaseItem old = _selected;
            _selected = item;
            foreach (var i in TabItems)
            {
                if (i.Checked != (i == item)) i.Checked = i == item;
                i.Font = new Font(Strip.Font, i == item ? FontStyle.Bold : FontStyle.Regular);
            }
            UpdatePanels();
            OnSelectedItemChanged(old, item);
        }

        /// <summary>Called when the selected tab changes.</summary>
        internal virtual void OnSelectedItemChanged(BaseItem oldItem, BaseItem newItem) { }

        internal void OnItemsChanged()
        {
            var items = TabItems;
            if (_selected == null && items.Count > 0)
            {
                if (_pendingIndex >= 0 && _pendingIndex < items.Count) { int p = _pendingIndex; _pendingIndex = -1; SelectItem(items[p]); return; }
                BaseItem first = items.Find(i => i.Checked) ?? (_pendingIndex < 0 ? items.Find(i => i.Visible) : null);
                if (first != null) { SelectItem(first); return; }
            }
            UpdatePanels();
        }

        /// <summary>Shows the panel of the selected (visible) tab and hides the others' panels.</summary>
        internal void UpdatePanels()
        {
            if (_selected != null && !_selected.Visible)
            {
                BaseItem next = TabItems.Find(i => i.Visible);
                if (next != null && next != _selected) { SelectItem(next); return; }
            }
            foreach (var i in TabItems)
            {
                Control panel = ((ITabItem)i).AttachedPanel;
                if (panel == null) continue;
                bool show = _expanded && i == _selected && i.Visible;
                if (panel.Visible != show) panel.Visible = show;
                if (show) panel.BringToFront();
            }
            Strip.SendToBack();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control != Strip) UpdatePanels();
        }
    }
}
