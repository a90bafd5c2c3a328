/*
 * A card control that shows two text lines, stacked top and bottom, on a rounded colored panel,
 * filled from a CardBusiness record. SetDataAsync stores the card, action list and target guid,
 * then applies back color, text, fore color, font, image and alignment in that order, and either
 * adds a type-specific edit item to the context menu or hides the menu and the more icon. Clicking
 * a label runs the action matching the card's Type, while menu items raise OnMoreItemClicked or
 * OnEditCard. The Set methods read the shared _card field, so they depend on SetDataAsync having
 * stored non-null data, and each logs its own exceptions instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Events;
using Serilog;
using FormCustom.Properties;
using ContentAlignment = PacketParser.Entities.ContentAlignment;

namespace FormCustom.UC.Cards
{
    public partial class UcCardTemplate6 : UserControl,IMasterCard
    {

        public event Func<Guid,EnCardType, Task> OnMoreItemClicked;
        public event Func<Guid, Task> OnEditCard;

        /// <summary>
        /// Picks the first entry in _actionList whose Type equals the card's Type; yields null when
        /// the list is null or nothing matches, so label clicks then do nothing.
        /// </summary>
        public Func<Guid, Task<ReturnedSaveFuncInfo>> Action =>
            _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;


        EntityCache.Business.Global.CardBusiness _card;
        /// <summary>
        /// Holds the last font built by SetFont; when both texts exist it ends up as Text2's font.
        /// </summary>
        private Font _font;
        private List<CardActions> _actionList;

        public CardBusiness Data => _card;
        public EnCardTheme Theme => EnCardTheme.Theme6;
        public UserControl Control => this;
        public Guid TargetGuid { get; private set; }
        /// <summary>
        /// Null data leaves the control untouched, keeping the designer's defaults and any earlier
        /// card.
        /// </summary>
        public async Task SetDataAsync(CardBusiness _data,Guid targetGuid,List<CardActions> _actions,bool isShowContext)
        {
            try
            {
                if(_data!=null)
                {
                    _card = _data;
                    _actionList = _actions;
                    TargetGuid = targetGuid;

                    SetBackColor();

                    await SetTextAsync();
                    // Runs before SetFont, so the "#000000" default that SetFont writes into an
                    // empty ForeColor is not applied on this pass; the label keeps its designer
                    // black.
                    SetForeColor();
                    SetFont();
                    SetImage();
                    SetAlignment();

                    if (!string.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                    {
                        ToolTip tt = new ();
                        tt.SetToolTip(lblText1, _card.ToolTipMessage);
                        tt.SetToolTip(lblText2, _card.ToolTipMessage);
                    }

                    // Hiding picMore removes the only control wired to open the context menu.
                    if (!isShowContext)
                    {
                        ContextMenu.Visible = picMore.Visible = false;
                    }
                    else
                    {

                        // Items are appended rather than replaced, so each call with isShowContext
                        // true adds another item; the designer's mnuEditCard stays for every card
                        // type.
                        if (_card.Type == EnCardType.Product)
                        {
                            ToolStripMenuItem mnuEditGoods = new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                            ContextMenu.Items.Add(mnuEditGoods);
                        }
                        else if (_card.Type == EnCardType.PrdGroup)
                        {
                            ToolStripMenuItem mnuEditGoodsGroup = new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                            ContextMenu.Items.Add(mnuEditGoodsGroup);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Sends TargetGuid with the card Type so one handler can tell a product edit from a
            // group edit; the returned Task is not awaited.
            OnMoreItemClicked?.Invoke(TargetGuid, _card.Type);
        }

        public void SetImage()
        {
        }

        /// <summary>
        /// A null Text1 or Text2 leaves that label's current text as is; if resolving Text1 throws,
        /// Text2 is not resolved either.
        /// </summary>
        public async Task SetTextAsync()
        {
            try
            {
                if (_card.Text1 != null)
                {
                    lblText1.Text = await _card.Text1.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid); ;
                }

                if (_card.Text2 != null)
                {
                    lblText2.Text = await _card.Text2.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid); ;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetForeColor()
        {
            try
            {
                // The ?? "" makes a missing text object count the same as an empty color, skipping
                // the conversion.
                if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                {
                    lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
                }

                if (!string.IsNullOrEmpty(_card.Text2?.ForeColor ?? ""))
                {
                    lblText2.ForeColor = _card.Text2.ForeColor.RGBConverter();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Writes defaults back into the card's text objects, so the shared CardBusiness is
        /// changed. Bold wins over italic: Bold true with IsItalic true gives a bold-only font. A
        /// FontSize of 0 or -2 becomes 9.75 before the font is built.
        /// </summary>
        public void SetFont()
        {
            try
            {
                if (_card.Text1 != null)
                {
                    if (string.IsNullOrEmpty(_card.Text1.ForeColor))
                    {
                        _card.Text1.ForeColor = "#000000";
                    }

                    if (string.IsNullOrEmpty(_card.Text1.FontName))
                    {
                        _card.Text1.FontName = "B Yekan";
                    }

                    if ((_card.Text1.FontSize <= 0))
                    {
                        _card.Text1.FontSize = 9.75f;
                    }

                    if (_card.Text1.Bold)
                    {
                        _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Bold);
                    }
                    else if (_card.Text1.IsItalic)
                    {
                        _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Italic);
                    }
                    else
                    {
                        _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize);
                    }

                    lblText1.Font = _font;
                }

                if (_card.Text2 != null)
                {
                    if (string.IsNullOrEmpty(_card.Text2.ForeColor))
                    {
                        _card.Text2.ForeColor = "#000000";
                    }

                    if (string.IsNullOrEmpty(_card.Text2.FontName))
                    {
                        _card.Text2.FontName = "B Yekan";
                    }

                    if ((_card.Text2.FontSize <= 0))
                    {
                        _card.Text2.FontSize = 9.75f;
                    }

                    if (_card.Text2.Bold)
                    {
                        _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize, FontStyle.Bold);
                    }
                    else if (_card.Text2.IsItalic)
                    {
                        _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize, FontStyle.Italic);
                    }
                    else
                    {
                        _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize);
                    }

                    lblText2.Font = _font;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetAlignment()
        {
            try
            {
                // BottomCenter is treated as unset and skipped, leaving the designer's
                // MiddleCenter. The cast keeps the numeric value, mapping the entity enum onto
                // System.Drawing.ContentAlignment by number.
                if (_card.Text1 != null && _card.Text1.TextAlign != ContentAlignment.BottomCenter)
                {
                    lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
                }

                if (_card.Text2 != null && _card.Text2.TextAlign != ContentAlignment.BottomCenter)
                {
                    lblText2.TextAlign = (System.Drawing.ContentAlignment)_card.Text2.TextAlign;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetBackColor()
        {
            try
            {
                // An empty color keeps the designer's light blue fill.
                if (string.IsNullOrEmpty(_card.BackColor))
                {
                    return;
                }

                // Both gradient ends get the same color, giving a solid fill.
                panelEx1.Style.BackColor1.Color = _card.BackColor.RGBConverter();
                panelEx1.Style.BackColor2.Color = _card.BackColor.RGBConverter();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        public UcCardTemplate6()
        {
            InitializeComponent();
        }

        private void lblText1_Click(object sender, EventArgs e)
        {
            // The returned Task and its ReturnedSaveFuncInfo are discarded, so failures inside the
            // action are not seen here.
            Action?.Invoke(TargetGuid);
        }

        private void lblText2_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the menu at the cursor's screen position rather than relative to the icon.
                ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void mnuEditCard_Click(object sender, EventArgs e)
        {
            // Passes the card's own Guid, unlike the type-specific items, which pass TargetGuid.
            OnEditCard?.Invoke(_card.Guid);
        }
    }
}
