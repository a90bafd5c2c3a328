/*
 * A card control that shows a picture and two text lines taken from a CardBusiness record and
 * turns clicks into callbacks. SetDataAsync stores the card and its action list, then applies back
 * color, resolved text, fore color, font, image and alignment in that order, and finally adds
 * tooltips and menu entries. Clicks on the picture or either label run the Action matched to the
 * card type, while the more icon opens the context menu whose items raise OnMoreItemClicked or
 * OnEditCard. Each setter catches its own exceptions and logs them through Serilog rather than
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Events;
using PacketParser.BusinessLayer;

namespace FormCustom.UC.Cards;

public partial class UcCardTemplate10 : UserControl, IMasterCard
{
    public UcCardTemplate10()
    {
        InitializeComponent();
    }

    private CardBusiness _card;
    private Font _font;
    private List<CardActions> _actionList;
    public event Func<Guid, EnCardType, Task> OnMoreItemClicked;
    public event Func<Guid, Task> OnEditCard;
    public CardBusiness Data => _card;
    /// <summary>
    /// Resolved on every access as the first entry in _actionList whose Type equals the card's
    /// Type; it is null when no list was given or nothing matches, and the click handlers then do
    /// nothing.
    /// </summary>
    public Func<Guid, Task<ReturnedSaveFuncInfo>> Action => _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;

    public EnCardTheme Theme => EnCardTheme.Theme10;

    public UserControl Control => this;

    public async Task SetDataAsync(CardBusiness _data, List<CardActions> _actions, bool isShowContext)
    {
        try
        {
            // A null card leaves the control as it was, including any earlier card's data.
            if (_data is not null)
            {
                _card = _data;
                _actionList = _actions;
                // SetForeColor runs before SetFont, so the "#000000" defaults SetFont writes into
                // the card's text settings do not reach the labels on this call; empty colors are
                // skipped and the labels keep the designer's black.
                SetBackColor();
                await SetTextAsync();
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();
                // Tooltips are attached only for a non-empty message, and the same text goes on
                // both labels and the picture.
                if (!string.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                {
                    var tooltip = new ToolTip();
                    tooltip.SetToolTip(lblText1, _card.ToolTipMessage);
                    tooltip.SetToolTip(Pic, _card.ToolTipMessage);
                    tooltip.SetToolTip(lblText2, _card.ToolTipMessage);
                }

                if (!isShowContext)
                {
                    // Hiding picMore removes the only click path that opens the context menu.
                    ContextMenu.Visible = picMore.Visible = false;
                }
                else
                {
                    // Item and ItemGroup cards get one extra entry routed to MenuItem_Click; every
                    // other type keeps only the designer's edit-card entry.
                    if (_card.Type == EnCardType.Item)
                    {
                        var mniEditItem = new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                        ContextMenu.Items.Add(mniEditItem);
                    }
                    else if (_card.Type == EnCardType.ItemGroup)
                    {
                        var mniEditItem = new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                        ContextMenu.Items.Add(mniEditItem);
                    }
                }
            }
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private void MenuItem_Click(object sender, EventArgs e)
    {
        // Passes the card's TargetGuid and Type, whereas the edit-card entry passes the card's own
        // Guid.
        OnMoreItemClicked?.Invoke(_card.TargetGuid, _card.Type);
    }

    public void SetImage()
    {
        try
        {
            // A card without image bytes keeps whatever picture is already shown.
            if (_card.Image == null) return;
            var img = Image.FromStream(new MemoryStream(_card.Image));
            if (img != null)
                Pic.Image = img;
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
            // Each text is resolved asynchronously from the card's ContextGuid, Type and
            // TargetGuid; a null text leaves the label's current text.
            if (_card.Text1 != null)
                lblText1.Text = await _card.Text1.GetTextStringAsync( _card.ContextGuid, _card.Type, _card.TargetGuid);
            if (_card.Text2 != null)
                lblText2.Text = await _card.Text2.GetTextStringAsync(_card.ContextGuid,  _card.Type, _card.TargetGuid);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    public void SetForeColor()
    {
        try
        {
            // Color strings go through RGBConverter only when non-empty.
            if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
            if (!string.IsNullOrEmpty(_card.Text2?.ForeColor ?? ""))
                lblText2.ForeColor = _card.Text2.ForeColor.RGBConverter();
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    public void SetFont()
    {
        try
        {
            if (_card.Text1 != null)
            {
                // Missing settings are filled in on the card itself, so later reads see them.
                // Example: empty FontName and FontSize 0 give regular "B Yekan" at 9.75.
                if (string.IsNullOrEmpty(_card.Text1.ForeColor))
                    _card.Text1.ForeColor = "#000000";
                if (string.IsNullOrEmpty(_card.Text1.FontName))
                    _card.Text1.FontName = "B Yekan";

                if (_card.Text1.FontSize <= 0)
                    _card.Text1.FontSize = 9.75f;

                // Bold wins over italic: with both set the font is bold only, since styles are not
                // combined.
                if (_card.Text1.Bold)
                    _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Bold);
                else if (_card.Text1.IsItalic)
                    _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Italic);
                else _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize);

                lblText1.Font = _font;
            }

            if (_card.Text2 != null)
            {
                if (string.IsNullOrEmpty(_card.Text2.ForeColor))
                    _card.Text2.ForeColor = "#000000";
                if (string.IsNullOrEmpty(_card.Text2.FontName))
                    _card.Text2.FontName = "B Yekan";

                if (_card.Text2.FontSize <= 0)
                    _card.Text2.FontSize = 9.75f;

                if (_card.Text2.Bold)
                    _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize, FontStyle.Bold);
                else if (_card.Text2.IsItalic)
                    _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize, FontStyle.Italic);
                else _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize);

                lblText2.Font = _font;
            }
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    public void SetAlignment()
    {
        try
        {
            // TextAlign 0 counts as unset and keeps the designer's MiddleCenter; other values are
            // cast straight to ContentAlignment, so 32 gives MiddleCenter.
            if (_card.Text1 != null && _card.Text1.TextAlign != 0)
                lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
            if (_card.Text2 != null && _card.Text2.TextAlign != 0)
                lblText2.TextAlign = (System.Drawing.ContentAlignment)_card.Text2.TextAlign;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    public void SetBackColor()
    {
        try
        {
            if (string.IsNullOrEmpty(_card.BackColor)) return;
            // Both panel colors get the same value, giving a solid fill instead of a gradient.
            panelEx1.Style.BackColor1.Color = _card.BackColor.RGBConverter();
            panelEx1.Style.BackColor2.Color = _card.BackColor.RGBConverter();
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }

    

    private void Pic_Click(object sender, EventArgs e)
    {
        // The picture and both labels share one behavior: the matched action is called with the
        // card's TargetGuid.
        Action?.Invoke(this._card.TargetGuid);
    }

    private void lblText1_Click(object sender, EventArgs e)
    {
        Action?.Invoke(this._card.TargetGuid);
    }

    private void lblText2_Click(object sender, EventArgs e)
    {
        Action?.Invoke(this._card.TargetGuid);
    }

    private void picMore_Click(object sender, EventArgs e)
    {
        try
        {
            // The menu opens at the current screen cursor position rather than relative to the
            // icon.
            ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception, "");
        }
    }

    private void mnuEditCard_Click(object sender, EventArgs e)
    {
        // Sends the card's own Guid, not its TargetGuid.
        OnEditCard?.Invoke(_card.Guid);
    }
}
