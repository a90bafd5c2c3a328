/*
 * Lets the user edit a card attribute (title text, font, fore color and alignment) and reports
 * each edit through OnChanged. The Attribute setter loads a CardAttribute into the controls, and
 * the dialog, text and combo handlers write their changes back into the shared _att before calling
 * RaiseEvent. Each handler cancels the previous CancellationTokenSource and creates a new one, so
 * a newer edit drops a notification that is still waiting. Title edits wait 3000 ms before
 * notifying, while font, color and alignment changes notify at once. ContextGuid must be set
 * before assigning Attribute, or the assignment is ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using Serilog;

namespace AccountingUi.Sell_.UC;

public partial class UcCardAttribute : UserControl, PacketParser.Entities.Interfaces.IHasContext
{
    private Color _foreColor;
    private Font _font;
    /// <summary>
    /// The one attribute object that every handler changes and that the Attribute getter returns.
    /// </summary>
    private EntityCache.Business.Global.CardAttribute _att=new EntityCache.Business.Global.CardAttribute();
    public event Func<EntityCache.Business.Global.CardAttribute, CancellationToken, Task> OnChanged;
    /// <summary>
    /// Each edit replaces this source, and cancelling the old one stops any RaiseEvent still
    /// waiting on its token.
    /// </summary>
    private CancellationTokenSource _eventToken = new CancellationTokenSource();

    public string ContextGuid { get; set; }
    /// <summary>
    /// Rebuilds the menu with one item per string, and each item's click appends its text to the
    /// title. A null or empty list leaves the menu empty.
    /// </summary>
    public void SetContextMenu(List<string> lst)
    {
        try
        {
            Context.Items.Clear();
            if (lst == null || !lst.Any())
            {
                return;
            }

            foreach (var str in lst)
            {
                var mnu = new ToolStripMenuItem(str, null,MenuItem_Click);
                Context.Items.Add(mnu);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void MenuItem_Click(object? sender, EventArgs e)
    {
        try
        {
            // Appends rather than replaces, so menu text is added after whatever title is already
            // typed.
            txtTitle.Text += ((ToolStripMenuItem)sender).Text;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public EntityCache.Business.Global.CardAttribute Attribute
    {
        get
        {
            // Copies the current box text on every read, so callers see the typed title even
            // before the delayed event fires.
            _att.Text = txtTitle.Text;
            return _att;
        }
        set
        {
            try
            {
                // Without a ContextGuid the incoming value is dropped and the controls keep their
                // current state.
                if (string.IsNullOrEmpty(ContextGuid))
                {
                    return;
                }
                _att = value;
                if (_att == null)
                {
                    _att = new EntityCache.Business.Global.CardAttribute();
                }
                txtTitle.Text = _att?.Text;

                if (_att != null  && !string.IsNullOrEmpty(_att.ForeColor))
                {
                    SetForeColor(_att.ForeColor.RGBConverter());
                }
                else
                {
                    // A missing color falls back to black. SetForeColor also writes the hex form
                    // back into _att.ForeColor.
                    SetForeColor("#000000".RGBConverter());
                }

                if (!string.IsNullOrEmpty(_att?.FontName))
                {
                    // Bold is checked first, so an attribute marked both bold and italic is
                    // rebuilt as bold only.
                    if (_att.Bold)
                    {
                        _font = new Font(new FontFamily(_att.FontName), _att.FontSize, FontStyle.Bold);
                    }
                    else if (_att.IsItalic)
                    {
                        _font = new Font(new FontFamily(_att.FontName), _att.FontSize, FontStyle.Italic);
                    }
                    else
                    {
                        _font = new Font(new FontFamily(_att.FontName), _att.FontSize);
                    }
                }
                else
                {
                    _font =  new Font(new FontFamily("B Yekan"),9.75f);
                }

                SetFontText(_font);
                // Builds one TextAlign per ContentAlignment value to fill the alignment combo box.
                var aligns=new List<TextAlign>();
                foreach (PacketParser.Entities.ContentAlignment align in Enum.GetValues(typeof(PacketParser.Entities.ContentAlignment)))
                {
                    aligns.Add(new TextAlign(align));
                }

                // The saved alignment is read before the data source is replaced, because moving
                // Current can run AlignBindingSource_CurrentChanged, which overwrites
                // _att.TextAlign.
                var savedAlign = _att.TextAlign;
                AlignBindingSource.DataSource = aligns;
                AlignBindingSource.Position = aligns.FindIndex(a => a.Align == savedAlign);
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

    public UcCardAttribute()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Stores the font, previews it on lblTemplate and describes it in txtFont. For example, bold B
    /// Yekan at 9.75 is shown as "B Yekan - 9.75  Bold  ".
    /// </summary>
    private void SetFontText(Font font)
    {
        try
        {
            _font = font;

            string bold = "";
            string italic = "";
            if (font.Bold)
            {
                bold = "Bold";
            }

            if (font.Italic)
            {
                italic = "Italic";
            }

            txtFont.Text = $"{font.Name} - {font.Size}  {bold}  {italic}";
            lblTemplate.Font = font;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Keeps _foreColor, the hex string in _att, the color swatch and the preview text in step.
    /// </summary>
    private void SetForeColor(Color color)
    {
        try
        {
            _foreColor = color;
            _att.ForeColor = _foreColor.HexConverter();
            lblColorTemplate.BackColor = _foreColor;
            lblTemplate.ForeColor = _foreColor;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void btnFontSearch_OnClick(object sender, EventArgs e)
    {
        try
        {
            FontDialog dlg = new FontDialog();
            dlg.MaxSize = 40;
            dlg.ShowColor = false;
            dlg.ShowApply = false;
            dlg.ShowEffects = true;
            dlg.ShowHelp = false;
            if (_font != null)
            {
                dlg.Font = _font;
            }

            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            SetFontText(dlg.Font);
            // Reads from _font, which SetFontText has just set to the font chosen in the dialog.
            _att.FontSize = _font.SizeInPoints;
            _att.FontName = _font.FontFamily.Name;
            _att.Bold = _font.Bold;
            _att.IsItalic = _font.Italic;
            _eventToken?.Cancel();
            // A 60000 ms timeout bounds the token, and a later edit can cancel it sooner.
            _eventToken = new CancellationTokenSource(60000);
            var token = _eventToken.Token;
            await RaiseEvent(token, 0);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void btnColorSearch_OnClick(object sender, EventArgs e)
    {
        try
        {
            ColorDialog dlg = new ColorDialog();
            dlg.AnyColor = true;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            SetForeColor(dlg.Color);
            _eventToken?.Cancel();
            _eventToken = new CancellationTokenSource(60000);
            var token = _eventToken.Token;
            await RaiseEvent(token, 0);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void txtTitle_OnTextChanged(object sender, EventArgs e)
    {
        try
        {
            lblTemplate.Text = txtTitle.Text;
            _eventToken?.Cancel();
            _eventToken = new CancellationTokenSource(60000);
            var token = _eventToken.Token;
            // Uses the default 3000 ms delay. Each keystroke cancels the previous token, so only
            // an edit followed by 3 s of quiet reaches OnChanged.
            await RaiseEvent(token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void picBox_Click(object sender, EventArgs e)
    {
        try
        {
            Context.Show(Cursor.Position.X, Cursor.Position.Y);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Waits delay milliseconds and then calls OnChanged with Attribute, unless the token was
    /// cancelled in the meantime. A delay of 0 skips the wait, and because the delay is a short,
    /// the longest wait is 32767 ms.
    /// </summary>
    public async Task RaiseEvent(CancellationToken token,short delay=3000)
    {
        try
        {
            if (delay > 0)
            {
                await Task.Delay(delay);
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The Task returned by the subscriber is not awaited, so exceptions thrown inside an
            // async subscriber are not caught by this try.
            OnChanged?.Invoke(Attribute,token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void AlignBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Current is null when the list is empty, and the check below handles that case.
            var obj= (TextAlign)AlignBindingSource.Current;
            if (obj == null) return;
            _att.TextAlign = obj.Align;
            _eventToken?.Cancel();
            _eventToken = new CancellationTokenSource(60000);
            var token = _eventToken.Token;
            await RaiseEvent(token, 0);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
}

/// <summary>
/// Pairs a ContentAlignment value with its display text. The combo box binds AlignStr as the shown
/// text and Align as the value.
/// </summary>
public class TextAlign
{
    public PacketParser.Entities.ContentAlignment Align { get; set; }
    public string AlignStr => Align.GetDisplay();

    public TextAlign(PacketParser.Entities.ContentAlignment _type)
    {
        Align = _type;
    }
}
