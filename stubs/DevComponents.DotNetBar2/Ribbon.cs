// Stand-in for DevComponents DotNetBar (not served by any registry): the ribbon.
// RibbonControl is a tab strip host whose tabs are RibbonTabItems and whose panels are RibbonPanels;
// a RibbonBar is a WinForms ToolStrip holding the buttons.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class RibbonControl : TabStripHost
    {
        private const int CaptionHeight = 28;
        private bool _captionVisible;
        private int _expandedHeight;

        public RibbonControl() { Items = new ItemCollection(Strip.Items); }

        /// <summary>The tabs (and other items) of the ribbon's strip.</summary>
        public ItemCollection Items { get; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle BackgroundStyle { get; } = new BoxStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonSystemText SystemText { get; } = new RibbonSystemText();

        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool AutoExpand { get; set; } = true;
        public bool AutoKeyboardExpand { get; set; } = true;
        public Font KeyTipsFont { get; set; }
        public int QuickAccessToolbarBelowRibbonHeight { get; set; }
        public int TabGroupHeight { get; set; }

        /// <summary>Whether a caption line is kept free above the tab strip.</summary>
        public bool CaptionVisible { get => _captionVisible; set { _captionVisible = value; PerformLayout(); } }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle r = base.DisplayRectangle;
                if (!_captionVisible) return r;
                return new Rectangle(r.X, r.Y + CaptionHeight, r.Width, Math.Max(0, r.Height - CaptionHeight));
            }
        }

        public RibbonTabItem SelectedRibbonTabItem
        {
            get => SelectedItem as RibbonTabItem;
            set { if (value != null) SelectItem(value); }
        }

        /// <summary>Folds the ribbon to its strip, or unfolds it to show the selected panel.</summary>
        internal void ToggleExpanded()
        {
            if (PanelsExpanded) { _expandedHeight = Height; PanelsExpanded = false; Height = DisplayRectangle.Top + Strip.Height + Padding.Bottom; }
            else { PanelsExpanded = true; if (_expandedHeight > 0) Height = _expandedHeight; }
        }
    }

    /// <summary>A tab of the ribbon; when selected its <see cref="Panel"/> is shown. A double click folds the ribbon.</summary>
    public class RibbonTabItem : ButtonItem, ITabItem
    {
        private RibbonPanel _panel;

        public RibbonTabItem() { DoubleClickEnabled = true; }

        public event EventHandler ExpandChange;

        public RibbonPanel Panel
        {
            get => _panel;
            set { _panel = value; Host?.UpdatePanels(); }
        }

        Control ITabItem.AttachedPanel => _panel;
        internal RibbonControl Host => Owner?.Parent as RibbonControl;

        protected override void OnClick(EventArgs e) { Host?.SelectItem(this); base.OnClick(e); }
        protected override void OnCheckedChanged(EventArgs e) { base.OnCheckedChanged(e); if (Checked) Host?.SelectItem(this); }
        protected override void OnAvailableChanged(EventArgs e) { base.OnAvailableChanged(e); Host?.UpdatePanels(); }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (Host == null) return;
            Host.ToggleExpanded();
            ExpandChange?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Panel that holds the ribbon bars of one tab.</summary>
    public class RibbonPanel : PanelControl
    {
    }

    /// <summary>Group of buttons inside a ribbon panel.</summary>
    public class RibbonBar : ToolStrip
    {
        public RibbonBar() { GripStyle = ToolStripGripStyle.Hidden; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle BackgroundStyle { get; } = new BoxStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle BackgroundMouseOverStyle { get; } = new BoxStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle TitleStyle { get; } = new BoxStyle();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle TitleStyleMouseOver { get; } = new BoxStyle();

        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool AutoOverflowEnabled { get => CanOverflow; set => CanOverflow = value; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public bool DragDropSupport { get; set; }
        public bool TitleVisible { get; set; } = true;
    }

    /// <summary>Texts the ribbon uses in its own menus and dialogs.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RibbonSystemText
    {
        public string MaximizeRibbonText { get; set; } = "";
        public string MinimizeRibbonText { get; set; } = "";
        public string QatAddItemText { get; set; } = "";
        public string QatCustomizeMenuLabel { get; set; } = "";
        public string QatCustomizeText { get; set; } = "";
        public string QatDialogAddButton { get; set; } = "";
        public string QatDialogCancelButton { get; set; } = "";
        public string QatDialogCaption { get; set; } = "";
        public string QatDialogCategoriesLabel { get; set; } = "";
        public string QatDialogOkButton { get; set; } = "";
        public string QatDialogPlacementCheckbox { get; set; } = "";
        public string QatDialogRemoveButton { get; set; } = "";
        public string QatPlaceAboveRibbonText { get; set; } = "";
        public string QatPlaceBelowRibbonText { get; set; } = "";
        public string QatRemoveItemText { get; set; } = "";
    }
}
