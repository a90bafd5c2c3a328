/*
 * A card control that shows a picture and two text lines for a CardBusiness record and routes
 * clicks back to the host. SetDataAsync stores the card, the action list and the target Guid, then
 * applies back color, texts, fore colors, fonts, image and alignment in that order. Clicking the
 * picture or either label runs the action whose type matches the card's type. The picMore button
 * opens the context menu, whose items raise OnEditCard with the card's Guid or OnMoreItemClicked
 * with the target Guid.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.UC.Cards
{
    public partial class UcCardTemplate10 : UserControl, IMasterCard
    {
        private CardBusiness _card;

        private Font _font;

        private List<PacketParser.Events.CardActions> _actionList;

        public event Func<Guid, EnCardType, Task> OnMoreItemClicked;

        /// <summary>
        /// Picks the first action registered for the card's type; this is null when no list was
        /// given or none matches, so the click handlers then do nothing.
        /// </summary>
        public Func<Guid, Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> Action => _actionList?
            .FirstOrDefault(q => q.Type == _card.Type
              )?.Action;

        public CardBusiness Data => _card;

        public EnCardTheme Theme => EnCardTheme.Theme10;

        public UserControl Control => this;

        public event Func<Guid, Task> OnEditCard;

        public Guid TargetGuid { get; private set; }

        public async Task SetDataAsync(CardBusiness _data, Guid targetGuid, List<PacketParser.Events.CardActions> _actions, bool isShowContext)
        {
            try
            {
                // A null card returns before any field is set, leaving the control showing
                // whatever it showed before.
                if (_data == null)
                    return;
                _card = _data;
                _actionList = _actions;
                TargetGuid = targetGuid;
                // SetForeColor runs before SetFont, so the "#000000" default that SetFont writes
                // into the card data is only applied to the labels by a later SetForeColor call.
                SetBackColor();
                await SetTextAsync();
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();
                if (!string.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                {
                    // One ToolTip instance serves all three clickable controls, so hovering any of
                    // them shows the same message.
                    var toolTip = new ToolTip();
                    toolTip.SetToolTip(lblText1, _card.ToolTipMessage);
                    toolTip.SetToolTip(Pic, _card.ToolTipMessage);
                    toolTip.SetToolTip(lblText2, _card.ToolTipMessage);
                }
                // With the context menu disabled, picMore is hidden so the menu cannot be opened,
                // and the return skips adding the type-specific items.
                if (!isShowContext)
                {
                    ContextMenu.Visible = picMore.Visible = false;
                    return;
                }
                // Only Product and PrdGroup cards get an extra item; every other type keeps just
                // the designer's edit-card item.
                if (_card.Type == EnCardType.Product)
                {
                    var mnuMenuItem = new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(mnuMenuItem);
                }
                else if (_card.Type == EnCardType.PrdGroup)
                {
                    var mnuMenuItem = new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(mnuMenuItem);
                }
            }
            catch (Exception exception)
            {
                // Any exception is logged and swallowed, so the steps after the failing one are
                // skipped and the caller's await still completes normally.
                Serilog.Log.Error(exception, "");
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Sends the target Guid and card type, unlike mnuEditCard, which sends the card's own
            // Guid.
            OnMoreItemClicked?.Invoke(TargetGuid, _card.Type);
        }

        public void SetImage()
        {
            try
            {
                // No image bytes leaves the current picture in place.
                if (_card.Image == null)
                    return;
                // The bytes must hold an image format GDI+ can decode; otherwise the exception is
                // logged and Pic keeps its old image.
                var image = Image.FromStream(new MemoryStream(_card.Image));
                Pic.Image = image;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public async Task SetTextAsync()
        {
            try
            {
                // Each text is resolved asynchronously against the card's context, type and
                // target; a null text definition leaves that label's text unchanged.
                if (_card.Text1 != null)
                    lblText1.Text = await _card.Text1.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid);
                if (_card.Text2 != null)
                    lblText2.Text = await _card.Text2.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void SetForeColor()
        {
            try
            {
                // An empty or missing color string keeps the label's current color, black from the
                // designer on first use.
                if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                    lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
                if (!string.IsNullOrEmpty(_card.Text2?.ForeColor ?? ""))
                    lblText2.ForeColor = _card.Text2.ForeColor.RGBConverter();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void SetFont()
        {
            try
            {
                // Missing values are filled in on the card data itself, e.g. FontSize 0 becomes
                // 9.75 and an empty FontName becomes "B Yekan", so the defaults persist in the
                // record.
                if (_card.Text1 != null)
                {
                    if (string.IsNullOrEmpty(_card.Text1.ForeColor))
                        _card.Text1.ForeColor = "#000000";
                    if (string.IsNullOrEmpty(_card.Text1.FontName))
                        _card.Text1.FontName = "B Yekan";
                    if (_card.Text1.FontSize <= 0)
                        _card.Text1.FontSize = 9.75f;
                    // Bold wins over italic: a text marked both Bold and IsItalic is drawn bold
                    // only.
                    if (_card.Text1.Bold)
                        _font = new Font(new System.Drawing.FontFamily(_card.Text1.FontName), _card.Text1.FontSize, System.Drawing.FontStyle.Bold);
                    else if (_card.Text1.IsItalic)
                        _font = new Font(new System.Drawing.FontFamily(_card.Text1.FontName), _card.Text1.FontSize, System.Drawing.FontStyle.Italic);
                    else _font = new Font(new System.Drawing.FontFamily(_card.Text1.FontName), _card.Text1.FontSize);
                    lblText1.Font = _font;
                }

                // _font is reused, so after this block it refers to the second label's font.
                if (_card.Text2 != null)
                {
                    if (string.IsNullOrEmpty(_card.Text2.ForeColor))
                        _card.Text2.ForeColor = "#000000";
                    if (string.IsNullOrEmpty(_card.Text2.FontName))
                        _card.Text2.FontName = "B Yekan";
                    if (_card.Text2.FontSize <= 0)
                        _card.Text2.FontSize = 9.75f;
                    if (_card.Text2.Bold)
                        _font = new Font(new System.Drawing.FontFamily(_card.Text2.FontName), _card.Text2.FontSize, System.Drawing.FontStyle.Bold);
                    else if (_card.Text2.IsItalic)
                        _font = new Font(new System.Drawing.FontFamily(_card.Text2.FontName), _card.Text2.FontSize, System.Drawing.FontStyle.Italic);
                    else _font = new Font(new System.Drawing.FontFamily(_card.Text2.FontName), _card.Text2.FontSize);
                    lblText2.Font = _font;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        public void SetAlignment()
        {
            try
            {
                // None keeps the designer's MiddleCenter; other values are cast by their numeric
                // value onto the WinForms enum.
                if (_card.Text1 != null && _card.Text1.TextAlign != PacketParser.Entities.ContentAlignment.None)
                    lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
                if (_card.Text2 != null && _card.Text2.TextAlign != PacketParser.Entities.ContentAlignment.None)
                    lblText2.TextAlign = (System.Drawing.ContentAlignment)_card.Text2.TextAlign;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        public void SetBackColor()
        {
            try
            {
                // An empty BackColor keeps the designer's light blue fill.
                if (string.IsNullOrEmpty(_card.BackColor))
                    return;
                // Both gradient colors get the same value, giving a flat fill.
                panelEx1.Style.BackColor1.Color = (_card.BackColor).RGBConverter();
                panelEx1.Style.BackColor2.Color = (_card.BackColor).RGBConverter();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public UcCardTemplate10()
        {
            InitializeComponent();
        }

        #region Events
        private void Pic_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void lblText1_Click(object sender, EventArgs e)
        {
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
                // Cursor.Position is in screen coordinates, which is what this Show overload
                // expects, so the menu opens at the mouse pointer.
                ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void mnuEditCard_Click(object sender, EventArgs e)
        {
            OnEditCard?.Invoke(_card.Guid);
        }



        #endregion

    }
}
