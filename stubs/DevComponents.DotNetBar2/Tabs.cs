// Stand-in for DevComponents DotNetBar (not served by any registry): tab controls.
// TabControl and SuperTabControl keep their tabs in a tool strip along the top; clicking a tab
// (or setting the selected tab) shows the panel attached to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Tab control with <see cref="TabItem"/>s and <see cref="TabControlPanel"/>s.</summary>
    public class TabControl : TabStripHost, ISupportInitialize
    {
        public TabControl() { Tabs = new TabsCollection(Strip.Items); }

        public event TabStripTabChangedEventHandler SelectedTabChanged;

        public TabsCollection Tabs { get; }

        /// <summary>
        /// Nothing in this class reads this value, so tabs cannot be dragged into a new order. In
        /// DotNetBar, setting it lets the user drag tabs to reorder them.
        /// </summary>
        public bool CanReorderTabs { get; set; }
        public Font SelectedTabFont { get; set; }
        public eTabLayoutType TabLayoutType { get; set; }

        public int SelectedTabIndex { get => SelectedIndex; set => SelectedIndex = value; }

        public TabItem SelectedTab { get => SelectedItem as TabItem; set { if (value != null) SelectItem(value); } }

        public void BeginInit() { }
        public void EndInit() { OnItemsChanged(); }

        /// <summary>
        /// This is raised with empty arguments that name neither the old nor the new tab, unlike
        /// DotNetBar, whose event arguments carry both tabs.
        /// </summary>
        internal override void OnSelectedItemChanged(BaseItem oldItem, BaseItem newItem)
            => SelectedTabChanged?.Invoke(this, new TabStripTabChangedEventArgs());
    }

    /// <summary>The tabs of a <see cref="TabControl"/>, in order.</summary>
    public class TabsCollection : IEnumerable<TabItem>, IEnumerable
    {
        private readonly ToolStripItemCollection _inner;
        internal TabsCollection(ToolStripItemCollection inner) { _inner = inner; }

        public int Count => All().Count;
        public TabItem this[int index] => All()[index];
        public int Add(TabItem item) { _inner.Add(item); return All().Count - 1; }
        public void Remove(TabItem item) => _inner.Remove(item);
        public bool Contains(TabItem item) => _inner.Contains(item);
        public int IndexOf(TabItem item) => All().IndexOf(item);

        private List<TabItem> All()
        {
            var list = new List<TabItem>();
            foreach (ToolStripItem i in _inner) if (i is TabItem t) list.Add(t);
            return list;
        }
        public IEnumerator<TabItem> GetEnumerator() => All().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A tab of <see cref="TabControl"/>; its panel is <see cref="AttachedControl"/>.</summary>
    public class TabItem : BaseItem, ITabItem
    {
        private Control _attached;

        public TabItem() { }
        public TabItem(IContainer container) { container?.Add(this); }

        public Control AttachedControl
        {
            get => _attached;
            set
            {
                _attached = value;
                if (value is TabControlPanel p && p.TabItem != this) p.TabItem = this;
                Host?.UpdatePanels();
            }
        }

        Control ITabItem.AttachedPanel => _attached;
        internal TabStripHost Host => Owner?.Parent as TabStripHost;

        protected override void OnClick(EventArgs e) { Host?.SelectItem(this); base.OnClick(e); }
        protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); if (Checked) Host?.SelectItem(this); }
        protected override void OnAvailableChanged(EventArgs e) { base.OnAvailableChanged(e); Host?.UpdatePanels(); }
    }

    /// <summary>The panel of a <see cref="TabItem"/>.</summary>
    public class TabControlPanel : PanelEx
    {
        private TabItem _tabItem;

        public TabItem TabItem
        {
            get => _tabItem;
            set { _tabItem = value; if (value != null && value.AttachedControl != this) value.AttachedControl = this; }
        }
    }

    public delegate void TabStripTabChangedEventHandler(object sender, TabStripTabChangedEventArgs e);

    public class TabStripTabChangedEventArgs : EventArgs
    {
        internal TabStripTabChangedEventArgs() { }
    }

    /// <summary>Tab control with <see cref="SuperTabItem"/>s and <see cref="SuperTabControlPanel"/>s.</summary>
    public class SuperTabControl : TabStripHost, ISupportInitialize
    {
        public SuperTabControl() { Tabs = new ItemCollection(Strip.Items); }

        public event EventHandler<SuperTabStripSelectedTabChangedEventArgs> SelectedTabChanged;

        public ItemCollection Tabs { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SuperTabControlBox ControlBox { get; } = new SuperTabControlBox();

        /// <summary>
        /// It defaults to true, but nothing in this class reads it. In DotNetBar, it lets the user
        /// drag tabs into a new order.
        /// </summary>
        public bool ReorderTabsEnabled { get; set; } = true;
        public Font TabFont { get => Strip.Font; set { if (value != null) Strip.Font = value; } }
        public Font SelectedTabFont { get; set; }
        public eSuperTabLayoutType TabLayoutType { get; set; }

        public int SelectedTabIndex { get => SelectedIndex; set => SelectedIndex = value; }

        public SuperTabItem SelectedTab { get => SelectedItem as SuperTabItem; set { if (value != null) SelectItem(value); } }

        public void BeginInit() { }
        public void EndInit() { OnItemsChanged(); }

        /// <summary>
        /// Handlers get empty arguments with neither the previous nor the newly selected tab,
        /// unlike DotNetBar, whose arguments report both.
        /// </summary>
        internal override void OnSelectedItemChanged(BaseItem oldItem, BaseItem newItem)
            => SelectedTabChanged?.Invoke(this, new SuperTabStripSelectedTabChangedEventArgs());
    }

    /// <summary>A tab of <see cref="SuperTabControl"/>; its panel is <see cref="AttachedControl"/>.</summary>
    public class SuperTabItem : BaseItem, ITabItem
    {
        private Control _attached;

        public Control AttachedControl
        {
            get => _attached;
            set
            {
                _attached = value;
                if (value is SuperTabControlPanel p && p.TabItem != this) p.TabItem = this;
                Host?.UpdatePanels();
            }
        }

        /// <summary>Selects this tab.</summary>
        public void Focus() => Host?.SelectItem(this);

        Control ITabItem.AttachedPanel => _attached;
        internal TabStripHost Host => Owner?.Parent as TabStripHost;

        protected override void OnClick(EventArgs e) { Host?.SelectItem(this); base.OnClick(e); }
        protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); if (Checked) Host?.SelectItem(this); }
        protected override void OnAvailableChanged(EventArgs e) { base.OnAvailableChanged(e); Host?.UpdatePanels(); }
    }

    /// <summary>The panel of a <see cref="SuperTabItem"/>.</summary>
    public class SuperTabControlPanel : PanelEx
    {
        private SuperTabItem _tabItem;

        public SuperTabItem TabItem
        {
            get => _tabItem;
            set { _tabItem = value; if (value != null && value.AttachedControl != this) value.AttachedControl = this; }
        }
    }

    /// <summary>Close and menu boxes of a SuperTabControl's strip.</summary>
    public class SuperTabControlBox : BaseItem
    {
        public BaseItem CloseBox { get; } = new BaseItem();
        public BaseItem MenuBox { get; } = new BaseItem();
    }

    public class SuperTabStripSelectedTabChangedEventArgs : EventArgs
    {
        internal SuperTabStripSelectedTabChangedEventArgs() { }
    }
}
