/*
 * Edits a CardAttribute holding title text, fore color, font and text alignment. Setting Attribute
 * loads a value into the controls, but only once ContextGuid is set. Each user edit updates the
 * shared _att and then goes through RaiseEvent, which waits, checks a cancellation token and calls
 * OnChanged. Every new edit cancels the previous token, so only the latest pending change reaches
 * subscribers. Title typing waits 3000 ms, font and alignment changes raise at once, and a color
 * change calls OnChanged directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using ContentAlignment = PacketParser.Entities.ContentAlignment;

namespace AccountingUi.Sell_.UC
{
    public partial class UcCardAttribute : UserControl, IHasContext
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Working copy shared by all handlers; the setter replaces it, and edits change its fields
        /// in place.
        /// </summary>
        private CardAttribute _att = new();
        private Font _font;
        public event Func<CardAttribute, CancellationToken, Task> OnChanged;
        /// <summary>
        /// Replaced on every change, after cancelling the old source, so only the newest RaiseEvent
        /// still holds a live token; the 60000 ms timeout cancels it on its own after a minute.
        /// </summary>
        private CancellationTokenSource _eventToken = new CancellationTokenSource();
        /// <summary>
        /// True while the setter rebinds the alignment list, so CurrentChanged neither overwrites
        /// TextAlign nor raises OnChanged.
        /// </summary>
        private bool _loadingAlign;
        public CardAttribute Attribute
        {
            get
            {
                // Text is copied from the box on every read, so callers see typed text even before
                // the delayed event fires.
                _att.Text = txtTitle.Text;
                return _att;
            }
            set
            {
                try
                {
                    // Without ContextGuid the value is ignored entirely; _att and the controls
                    // keep their previous state.
                    if (string.IsNullOrEmpty(ContextGuid))
                        return;

                    _att = value;
                    if (_att == null)
                        _att = new CardAttribute();

          

                    // Assigning a different text fires txtTitle_OnTextChanged, which schedules a
                    // delayed OnChanged.
                    txtTitle.Text = _att?.Text;
                    // An empty color falls back to black; SetForeColor also writes the hex back
                    // into _att.ForeColor.
                    if (_att != null && !string.IsNullOrEmpty(_att.ForeColor))
                        SetForeColor(_att.ForeColor.RGBConverter());
                    else
                        SetForeColor("#000000".RGBConverter());
                    if (!string.IsNullOrEmpty(_att?.FontName))
                    {
                        // Bold is checked first, so an attribute with both Bold and IsItalic loads
                        // as bold only.
                        if (_att.Bold)
                            _font = new Font(new FontFamily(_att.FontName), _att.FontSize, FontStyle.Bold);
                        else if (_att.IsItalic)
                            _font = new Font(new FontFamily(_att.FontName), _att.FontSize, FontStyle.Italic);
                        else
                            _font = new Font(new FontFamily(_att.FontName), _att.FontSize);
                    }

                    else
                        _font = new Font(new FontFamily("B Yekan"), 9.75f);

                    SetFontText(_font);
                    var lst = new List<TextAlign>();
                    foreach (ContentAlignment align in Enum.GetValues(typeof(ContentAlignment)))
                        lst.Add(new TextAlign(align));
                    _loadingAlign = true;
                    try
                    {
                        AlignBindingSource.DataSource = lst;
                        // The position is set while _loadingAlign is true, so selecting the stored
                        // alignment raises no event.
                        AlignBindingSource.Position = lst.FindIndex(x => x.Align == _att.TextAlign);
                    }
                    finally
                    {
                        // Reset in finally so a binding failure cannot leave alignment events
                        // switched off.
                        _loadingAlign = false;
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }
        public void SetContextMenu(List<string> lst)
        {
            try
            {
                Context.Items.Clear();
                // A null or empty list leaves the menu cleared and empty.
                if (lst == null || !lst.Any()) return;
                foreach (var item in lst)
                {
                    var menuItem = new ToolStripMenuItem(item, null, MenuItem_Click);
                    Context.Items.Add(menuItem);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void MenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Appending changes the text, which starts the same 3000 ms delayed event as
                // typing.
                txtTitle.Text += ((ToolStripMenuItem)sender).Text;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        

        public UcCardAttribute()
        {
            InitializeComponent();

        }

        private void SetFontText(Font font)
        {
            try
            {
                _font = font;
                string bold = "", italic = "";
                if (font.Bold)
                    bold = "Bold";
                if (font.Italic)
                    italic = "Italic";
                // For example, a bold 12 pt Arial gives "Arial - 12  Bold  " with the empty italic
                // part still spaced.
                txtFont.Text = $"{font.Name} - {font.Size}  {bold}  {italic}";
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        private async void btnFontSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                var font = new FontDialog()
                {
                    MaxSize = 40,
                    ShowColor = false,
                    ShowApply = false,
                    ShowEffects = true,
                    ShowHelp = false
                };
                if (_font != null)
                    font.Font = _font;

                if (font.ShowDialog() != DialogResult.OK)
                    return;
                // SetFontText stores the chosen font in _font first, so the following lines read
                // the new font.
                SetFontText(font.Font);
                _att.FontSize = _font.SizeInPoints;
                _att.FontName = _font.FontFamily.Name;
                _att.Bold = _font.Bold;
                _att.IsItalic = _font.Italic;
                // Cancels any pending title event; a delay of 0 raises the change immediately.
                _eventToken?.Cancel();
                _eventToken = new CancellationTokenSource(60000);
                var token = _eventToken.Token;
                await RaiseEvent(token, 0);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void txtTitle_OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Debounce: each keystroke cancels the previous wait, so typing "a" then "b" one
                // second apart runs only the second call's handler, 3000 ms after "b".
                _eventToken?.Cancel();
                _eventToken = new CancellationTokenSource(60000);
                var token = _eventToken.Token;
                await RaiseEvent(token, 3000);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void picBox_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the menu at the mouse position in screen coordinates.
                Context.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The delay is a short, so it cannot exceed 32767 ms.
        /// </summary>
        public async Task RaiseEvent(CancellationToken token, short delay = 3000)
        {
            try
            {
                if (delay > 0) await Task.Delay(delay);
                // Checked after the wait so a newer change, or the 60000 ms timeout, suppresses
                // this one.
                if (token.IsCancellationRequested)
                    return;
                var handler = OnChanged;
                if (handler == null)
                    return;

                // The handler's task is not awaited, so RaiseEvent returns once the handler
                // starts, and the catch here sees only exceptions thrown before its first await.
                _ = handler(Attribute, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void SetForeColor(Color color)
        {
            try
            {
                txtTitle.ForeColor = color;
                lblColorTemplate.BackColor = color;
                _att.ForeColor = color.HexConverter();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void AlignBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (_loadingAlign)
                    return;
                // The list holds only TextAlign items, so the cast matches; Current can be null
                // when the list has no current item.
                var obj = (TextAlign)AlignBindingSource.Current;
                if (obj != null)
                {
                    _att.TextAlign = obj.Align;
                    _eventToken?.Cancel();
                    _eventToken = new CancellationTokenSource(60000);
                    var token = _eventToken.Token;
                    await RaiseEvent(token, 0);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void lblColorTemplate_Click(object sender, EventArgs e)
        {
            try
            {
                var colorDialog = new ColorDialog()
                {
                    AnyColor = true
                };
                if (colorDialog.ShowDialog() != DialogResult.OK)
                    return;
                SetForeColor(colorDialog.Color);
                // Called directly with a default token, so a pending title event is not cancelled
                // and may raise OnChanged again later.
                OnChanged?.Invoke(Attribute, default);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
    /// <summary>
    /// Wraps one ContentAlignment value for the alignment combo box, which shows AlignStr and uses
    /// Align as its value.
    /// </summary>
    public class TextAlign
    {
        public ContentAlignment Align { get; set; }
        public string AlignStr => Align.GetDisplay();
        public TextAlign(ContentAlignment _type)
        {
            Align = _type;
        }
    }

}
