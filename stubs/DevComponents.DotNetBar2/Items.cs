// Stand-in for DevComponents DotNetBar (not served by any registry): the items (buttons, tabs) that
// bars and ribbons hold. Each item is a WinForms ToolStripMenuItem, so it shows in a ToolStrip,
// opens its sub-items as a drop-down and raises Click.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Base of every item: a tool strip menu item with the item's settings.</summary>
    public class BaseItem : ToolStripMenuItem
    {
        private ItemCollection _subItems;
        private ShortcutList _shortcuts;
        private eImagePosition _imagePosition = eImagePosition.Left;

        public BaseItem() { }
        public BaseItem(string name, string text) { Name = name; Text = text; }

        /// <summary>Whether the item is shown (the value set, not whether its bar is on screen now).</summary>
        public new bool Visible { get => Available; set => Available = value; }

        public ItemCollection SubItems => _subItems ?? (_subItems = new ItemCollection(DropDownItems));

        /// <summary>Keys that click the item; the first one a menu accepts becomes its shortcut.</summary>
        public ShortcutList Shortcuts => _shortcuts ?? (_shortcuts = new ShortcutList(ApplyShortcuts));

        /// <summary>Whether a click on the item closes the drop-down that holds it.</summary>
        public bool AutoCollapseOnClick { get; set; } = true;
        public bool CanCustomize { get; set; } = true;
        public bool GlobalItem { get; set; } = true;
        public bool Stretch { get; set; }

        public eImagePosition ImagePosition
        {
            get => _imagePosition;
            set
            {
                _imagePosition = value;
                switch (value)
                {
                    case eImagePosition.Top: TextImageRelation = TextImageRelation.ImageAboveText; break;
                    case eImagePosition.Right: TextImageRelation = TextImageRelation.TextBeforeImage; break;
                    default: TextImageRelation = TextImageRelation.ImageBeforeText; break;
                }
            }
        }

        private void ApplyShortcuts()
        {
            foreach (eShortcut s in Shortcuts)
            {
                Keys keys = (Keys)s;
                if (ToolStripManager.IsValidShortcut(keys)) { ShortcutKeys = keys; return; }
            }
            ShortcutKeys = Keys.None;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (!AutoCollapseOnClick && Owner is ToolStripDropDown dd) dd.Closing += KeepOpenOnce;
        }

        private static void KeepOpenOnce(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ((ToolStripDropDown)sender).Closing -= KeepOpenOnce;
            if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked) e.Cancel = true;
        }
    }

    /// <summary>Push button item; with sub-items it opens a drop-down.</summary>
    public class ButtonItem : BaseItem
    {
        public ButtonItem() { }
        public ButtonItem(string name, string text) : base(name, text) { }

        public bool SplitButton { get; set; }
        /// <summary>Whether the sub-items open as a drop-down.</summary>
        public bool ShowSubItems { get; set; } = true;
        public int SubItemsExpandWidth { get; set; } = 12;
        public int ImagePaddingHorizontal { get; set; }
        public int ImagePaddingVertical { get; set; }
        public eButtonImageListSelection ImageListSizeSelection { get; set; }

        public eButtonStyle ButtonStyle { get; set; }

        protected override void OnDropDownShow(EventArgs e)
        {
            if (!ShowSubItems) { HideDropDown(); return; }
            base.OnDropDownShow(e);
        }
    }

    /// <summary>Ordered list of items kept in a tool strip item collection.</summary>
    public class ItemCollection : IEnumerable<BaseItem>, IEnumerable
    {
        private readonly ToolStripItemCollection _inner;

        internal ItemCollection(ToolStripItemCollection inner) { _inner = inner; }

        public int Count => _inner.Count;
        public BaseItem this[int index] => (BaseItem)_inner[index];

        public int Add(BaseItem item) => _inner.Add(item);
        public void AddRange(BaseItem[] items) { foreach (var i in items) _inner.Add(i); }
        public void Remove(BaseItem item) => _inner.Remove(item);
        public void Clear() => _inner.Clear();
        public bool Contains(BaseItem item) => _inner.Contains(item);

        public IEnumerator<BaseItem> GetEnumerator()
        {
            var copy = new List<BaseItem>();
            foreach (ToolStripItem i in _inner) if (i is BaseItem b) copy.Add(b);
            return copy.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Keyboard shortcuts of an item or button.</summary>
    public class ShortcutList : Collection<eShortcut>
    {
        private readonly Action _changed;
        internal ShortcutList(Action changed) { _changed = changed; }
        protected override void InsertItem(int index, eShortcut item) { base.InsertItem(index, item); _changed(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _changed(); }
        protected override void SetItem(int index, eShortcut item) { base.SetItem(index, item); _changed(); }
        protected override void ClearItems() { base.ClearItems(); _changed(); }
        internal bool Matches(Keys keyData) { foreach (var s in this) if ((Keys)s == keyData) return true; return false; }
    }
}
