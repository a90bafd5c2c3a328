/*
 * A rounded card control that shows one line of text from a CardBusiness and turns clicks into
 * callbacks. SetDataAsync stores the card, target GUID and action list, then applies back colour,
 * text, fore colour, font, image and alignment in that order; each setter reads the stored _card,
 * so they must run after it is assigned. Clicking the text runs the action whose Type matches the
 * card's Type. The designer's edit menu item raises OnEditCard, and the product or product-group
 * items added at runtime raise OnMoreItemClicked. Every setter logs and swallows its own
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Global;
using Serilog;
using PacketParser.Events;
using PacketParser.Entities;

namespace FormCustom.UC.Cards
{
    public partial class UcCardTemplate1 : UserControl, IMasterCard
    {
        #region Fields
        private List<CardActions> _actionList;
        /// <summary>
        /// Set only by SetDataAsync; every Set method and click handler dereferences it, so they
        /// assume SetDataAsync has already run with non-null data.
        /// </summary>
        private CardBusiness _card;
        private Font _font;
        #endregion

        #region Event 
        /// <summary>
        /// Raised by the menu items added in SetDataAsync, with TargetGuid and the card's Type; the
        /// returned Task is not awaited.
        /// </summary>
        public event Func<Guid, EnCardType, Task> OnMoreItemClicked;
        /// <summary>
        /// Raised by the designer's edit menu item with the card's own Guid rather than TargetGuid.
        /// </summary>
        public event Func<Guid, Task> OnEditCard;
        #endregion

        #region Properties
        /// <summary>
        /// Null when the list is null or no entry matches the card's Type, in which case a text
        /// click does nothing; if several entries share the Type, the first one wins.
        /// </summary>
        public Func<Guid, Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> Action =>
            _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;

        public CardBusiness Data => _card;

        public EnCardTheme Theme => EnCardTheme.Theme1;

        public UserControl Control => this;

        public Guid TargetGuid { get; private set; }
        #endregion

        #region Method
        public async Task SetTextAsync()
        {
            try
            {
                // A null Text1 leaves the label's current text in place; the lookup is keyed by
                // the card's ContextGuid and Type plus TargetGuid.
                if (_card.Text1 != null)
                    lblText1.Text = await _card.Text1.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetForeColor()
        {
            try
            {
                // The ?? "" guard makes a null Text1 or null ForeColor skip the change, so the
                // designer's black stays. SetDataAsync calls this before SetFont, so the #000000
                // default that SetFont writes only takes effect on a later call.
                if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                    lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetFont()
        {
            try
            {
                if (_card.Text1 != null)
                {
                    // Defaults are written back into _card.Text1 itself, so later readers of the
                    // same card object see them too.
                    if (string.IsNullOrEmpty(_card.Text1.ForeColor)) _card.Text1.ForeColor = "#000000";
                    if (string.IsNullOrEmpty(_card.Text1.FontName)) _card.Text1.FontName = "B Yekan";
                    if (_card.Text1.FontSize <= 0) _card.Text1.FontSize = 9.75f;

                    // Bold takes precedence: with Bold and IsItalic both true the font is bold
                    // only, never bold italic.
                    _font = _card.Text1.Bold
                        ? new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Bold)
                        : _card.Text1.IsItalic
                            ? new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Italic)
                            : new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize);

                    lblText1.Font = _font;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetImage()
        {
            // No image logic for this template
        }

        public async Task SetDataAsync(CardBusiness _data, Guid targetGuid, List<CardActions> _actions, bool isShowContext)
        {
            try
            {
                // A null card returns early, keeping whatever card, actions and target were set
                // before.
                if (_data == null) return;
                _card = _data;
                _actionList = _actions;
                TargetGuid = targetGuid;

                SetBackColor();
                await SetTextAsync();
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();
                // A tooltip is attached only when the card carries a non-empty message.
                if (!String.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                    new ToolTip().SetToolTip(lblText1, _card.ToolTipMessage);

                // With the context menu turned off, the more icon is hidden as well, so nothing is
                // left to open the menu from.
                if (!isShowContext)
                {
                    ContextMenu.Visible = picMore.Visible = false;
                }
                else
                {
                    // Only product and product-group cards get an extra item, each routed to
                    // MenuItem_Click; any other type keeps just the designer's edit item.
                    if (_card.Type == EnCardType.Product)
                    {
                        var menuItem = new ToolStripMenuItem(
                            "ویرایش کالای جاری",
                            null,
                            MenuItem_Click
                        );
                        ContextMenu.Items.Add(menuItem);
                    }
                    else if (_card.Type == EnCardType.PrdGroup)
                    {
                        var menuItem = new ToolStripMenuItem(
                            "ویرایش گروه کالای جاری",
                            null,
                            MenuItem_Click
                        );
                        ContextMenu.Items.Add(menuItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            OnMoreItemClicked?.Invoke(TargetGuid, _card.Type);
        }

        public void SetAlignment()
        {
            try
            {
                // Zero means unset and keeps the designer's MiddleCenter; other values are cast
                // straight to ContentAlignment, e.g. 1 gives TopLeft and 32 gives MiddleCenter.
                if (_card.Text1 != null && _card.Text1.TextAlign != 0)
                    lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetBackColor()
        {
            try
            {
                // An empty colour keeps the designer's pale blue; both gradient stops get the same
                // colour so the panel fills flat.
                if (string.IsNullOrEmpty(_card.BackColor)) return;
                panelEx1.Style.BackColor1.Color = _card.BackColor.RGBConverter();
                panelEx1.Style.BackColor2.Color = _card.BackColor.RGBConverter();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Constructor
        public UcCardTemplate1()
        {
            InitializeComponent();
        }
        #endregion

        #region UI Event Handlers
        private void lblText1_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu opens at the pointer's screen position.
                ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void mnuEditCard_Click(object sender, EventArgs e)
        {
            OnEditCard?.Invoke(_card.Guid);
        }
        #endregion
    }
}
