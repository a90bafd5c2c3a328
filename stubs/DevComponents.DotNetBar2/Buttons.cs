// Stand-in for DevComponents DotNetBar (not served by any registry): ButtonX and its base.
// A WinForms Button that keeps the DotNetBar settings, shows its tooltip and answers its shortcuts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Base of the button controls.</summary>
    public class PopupItemControl : Button
    {
        /// <summary>
        /// Style and FadeEffect are only stored, and nothing in this stub reads them; DotNetBar
        /// uses them to choose the button's look and its hover fade.
        /// </summary>
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool FadeEffect { get; set; } = true;
    }

    public class ButtonX : PopupItemControl
    {
        private static readonly ToolTip SharedToolTip = new ToolTip();
        private string _tooltip = "";
        private eImagePosition _imagePosition = eImagePosition.Left;
        private eButtonTextAlignment _textAlignment = eButtonTextAlignment.Center;
        private ShortcutList _shortcuts;
        private ItemCollection _subItems;
        private ContextMenuStrip _subItemsMenu;

        public ButtonX()
        {
            ImagePosition = eImagePosition.Left;
        }

        /// <summary>
        /// ColorTable, Shape, ImageFixedSize, ImageTextSpacing and SplitButton are only stored
        /// here, and the button keeps the plain WinForms look; DotNetBar uses them when it draws
        /// the button.
        /// </summary>
        public eButtonColor ColorTable { get; set; } = eButtonColor.Office2007WithBackground;
        public Size ImageFixedSize { get; set; } = Size.Empty;
        public int ImageTextSpacing { get; set; }
        public ButtonShape Shape { get; set; }
        public bool SplitButton { get; set; }
        public bool ShowSubItems { get; set; } = true;

        /// <summary>Text colour; the same as <see cref="Control.ForeColor"/>.</summary>
        public Color TextColor { get => ForeColor; set => ForeColor = value; }

        public string Tooltip
        {
            get => _tooltip;
            set { _tooltip = value ?? ""; SharedToolTip.SetToolTip(this, _tooltip); }
        }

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

        public eButtonTextAlignment TextAlignment
        {
            get => _textAlignment;
            set
            {
                _textAlignment = value;
                TextAlign = value == eButtonTextAlignment.Left ? ContentAlignment.MiddleLeft
                          : value == eButtonTextAlignment.Right ? ContentAlignment.MiddleRight
                          : ContentAlignment.MiddleCenter;
            }
        }

        /// <summary>Keys that click the button while its form is active.</summary>
        public ShortcutList Shortcuts => _shortcuts ?? (_shortcuts = new ShortcutList(() => ShortcutFilter.Register(this)));

        /// <summary>Items shown as a drop-down menu when the button is clicked.</summary>
        public ItemCollection SubItems
        {
            get
            {
                if (_subItems == null)
                {
                    _subItemsMenu = new ContextMenuStrip();
                    _subItems = new ItemCollection(_subItemsMenu.Items);
                }
                return _subItems;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (ShowSubItems && _subItemsMenu != null && _subItemsMenu.Items.Count > 0)
                _subItemsMenu.Show(this, new Point(0, Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { SharedToolTip.SetToolTip(this, null); _subItemsMenu?.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>Clicks the visible, enabled buttons whose shortcut is pressed on their form.</summary>
        private sealed class ShortcutFilter : IMessageFilter
        {
            private const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
            private static ShortcutFilter _instance;
            private readonly List<WeakReference> _buttons = new List<WeakReference>();

            public static void Register(ButtonX button)
            {
                if (_instance == null) { _instance = new ShortcutFilter(); Application.AddMessageFilter(_instance); }
                foreach (var w in _instance._buttons) if (w.Target == button) return;
                _instance._buttons.Add(new WeakReference(button));
            }

            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) return false;
                Keys keyData = (Keys)(int)(long)m.WParam | Control.ModifierKeys;
                // The form that gets the key: the one holding the focused control, else the active one.
                Form keyForm = Control.FromChildHandle(m.HWnd)?.FindForm() ?? Form.ActiveForm;
                if (keyForm == null) return false;
                _buttons.RemoveAll(w => !(w.Target is ButtonX b) || b.IsDisposed);
                foreach (var w in _buttons.ToArray())
                {
                    var b = (ButtonX)w.Target;
                    if (b == null || b._shortcuts == null || !b._shortcuts.Matches(keyData)) continue;
                    Form form = b.FindForm();
                    if (!b.Visible || !b.Enabled || form == null || (form != keyForm && form != keyForm.MdiParent)) continue;
                    b.PerformClick();
                    return true;
                }
                return false;
            }
        }
    }
}
