/*
 * Displays one card. SetDataAsync stores the card data, the target Guid and the action list, then
 * applies the back color, text, fore color, font, image and alignment to the panel, label and
 * picture box built in the designer. Clicking the picture or the label looks up the action whose
 * Type matches the card's Type and invokes it with TargetGuid. The more icon opens a right-to-left
 * context menu. Its designer item raises OnEditCard, and the items added for product or
 * product-group cards raise OnMoreItemClicked. The Set methods read _card, so SetDataAsync must
 * have assigned it before they run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Events;
using Serilog;
#pragma warning disable 168

namespace FormCustom.UC.Cards
{
    public partial class UcCardTemplate2 : UserControl, IMasterCard
    {
        /// <summary>
        /// Raised by the menu items that SetDataAsync adds, with TargetGuid and the card's Type.
        /// The returned Task is not awaited.
        /// </summary>
        public event Func<Guid, EnCardType, Task> OnMoreItemClicked;
        /// <summary>
        /// Raised by the designer's edit item with the card's own Guid, not with TargetGuid.
        /// </summary>
        public event Func<Guid, Task> OnEditCard;

        private CardBusiness _card;
        private Font _font;
        private List<CardActions> _actionList;

        /// <summary>
        /// Null when no action list was given or no entry matches the card's Type. If two entries
        /// share a Type, FirstOrDefault picks the first. When this is null, the click handlers do
        /// nothing.
        /// </summary>
        public Func<Guid, Task<ReturnedSaveFuncInfo>> Action =>
            _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;

        public CardBusiness Data => _card;

        public EnCardTheme Theme => EnCardTheme.Theme2;

        public UserControl Control => this;

        public Guid TargetGuid { get; private set; }

        /// <summary>
        /// A null _data returns before any field changes, so the previous card's state stays in
        /// place. The whole body sits in one try block, so an exception is logged and the remaining
        /// steps are skipped. When isShowContext is false, the more icon is hidden and no
        /// type-specific menu item is added.
        /// </summary>
        public async Task SetDataAsync(CardBusiness _data, Guid targetGuid, List<CardActions> _actions,bool isShowContext)
        {
            try
            {
                if (_data == null)
                    return;
                _card = _data;
                this._actionList = _actions;

                this.TargetGuid = targetGuid;

                SetBackColor();

                await SetTextAsync();
                // SetForeColor runs before SetFont fills in its defaults. A blank ForeColor
                // therefore leaves the label at the designer's black.
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();

                // The ?? "" keeps a null ToolTipMessage from reaching IsNullOrEmpty. One ToolTip
                // instance serves both the label and the picture.
                if (!string.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                {
                    var tooltip = new ToolTip();
                    tooltip.SetToolTip(lblText1, _card.ToolTipMessage);
                    tooltip.SetToolTip(Pic, _card.ToolTipMessage);
                }
                 
                if (!isShowContext)
                {
                    ContextMenu.Visible = picMore.Visible = false;
                    return;
                }

                // Only the Product and PrdGroup types get an extra item. Both items share
                // MenuItem_Click, which passes _card.Type so that handlers can tell them apart.
                if (_card.Type == EnCardType.Product)
                {
                    var MenuItem =
                        new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(MenuItem);
                }
                else if (_card.Type == EnCardType.PrdGroup)
                {
                    var MenuItem =
                        new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(MenuItem);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            OnMoreItemClicked?.Invoke(TargetGuid,_card.Type);
        }

        public void SetImage()
        {
            try
            {
                if (_card.Image == null)
                    return;
                // The stream is left undisposed, because Image.FromStream needs it to stay open
                // while the image is in use. Bytes that cannot be decoded are logged, and the old
                // image remains.
                var ms = new System.IO.MemoryStream(_card.Image);
                var img = System.Drawing.Image.FromStream(ms);
                Pic.Image = img;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task SetTextAsync()
        {
            try
            {

                if (_card.Text1 != null)
                {
                    // The displayed string is resolved asynchronously from the card's context
                    // Guid, its Type and TargetGuid.
                    lblText1.Text = await _card.Text1.GetTextStringAsync(_card.ContextGuid, _card.Type,TargetGuid);
                }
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
                if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                {
                    lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
                }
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
                    // The defaults are written back into _card.Text1, so they persist on the data
                    // object. For example, a FontSize of 0 becomes 9.75 and an empty FontName
                    // becomes "B Yekan".
                    if ((_card.Text1.ForeColor ?? "") == "")
                        _card.Text1.ForeColor = "#000000";
                    if ((_card.Text1.FontName ?? "") == "")
                        _card.Text1.FontName = "B Yekan";
                    if ((_card.Text1.FontSize) <= 0)
                        _card.Text1.FontSize = (float)9.75;

                    // Bold takes precedence over italic: when Bold and IsItalic are both true, the
                    // font is Bold only.
                    if (_card.Text1.Bold)
                    {
                        _font = new Font(
                            new FontFamily(_card.Text1.FontName),
                            _card.Text1.FontSize, System.Drawing.FontStyle.Bold);
                    }
                    else
                    {
                        if (_card.Text1.IsItalic)
                        {
                            _font = new Font(
                                new FontFamily(_card.Text1.FontName),
                                _card.Text1.FontSize, System.Drawing.FontStyle.Italic);
                        }
                        else
                        {
                            _font = new Font(
                                new FontFamily(_card.Text1.FontName),
                                _card.Text1.FontSize);
                        }
                    }

                    lblText1.Font = _font;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetAlignment()
        {
            try
            {
                // None keeps the designer's MiddleCenter. Any other value is cast directly, which
                // relies on both enums sharing the same numeric values.
                if (_card.Text1 != null && _card.Text1.TextAlign != PacketParser.Entities.ContentAlignment.None)
                {
                    lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
                }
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
                if (string.IsNullOrEmpty(_card.BackColor))
                    return;
                // Both gradient stops get the same color, so the rounded panel is filled with a
                // single solid color.
                panelEx1.Style.BackColor1.Color = _card.BackColor.RGBConverter();
                panelEx1.Style.BackColor2.Color = _card.BackColor.RGBConverter();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public UcCardTemplate2()
        {
            InitializeComponent();
        }

        private void Pic_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void lblText1_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu opens at the cursor's screen position rather than at a spot relative to
                // picMore.
                ContextMenu.Show(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);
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
    }
}
