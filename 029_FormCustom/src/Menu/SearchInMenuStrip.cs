/*
 * Filters a list of menu entries as the user types, and runs the action of the entry the user
 * picks. Init copies the entries from an ISearchInMenu. Each text change cancels the previous
 * search and starts SearchAsync on a thread-pool thread. SearchAsync keeps the entries whose
 * ShortText contains every typed piece, then hands the result to the UI thread to bind into
 * bindingSource1. Pressing Enter or double-clicking an enabled entry hides the list, clears the
 * text, calls ReleaseFocus and then invokes the entry's Func. Escape clears the text and releases
 * focus without running anything.
 */
using PacketParser;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.Menu
{
    /// <summary>
    /// A single menu entry: ShortText is the text matched against the search, and Text is what the
    /// list box shows as its DisplayMember.
    /// </summary>
    public class SearchInMenuStrip
    {
        public bool Enable { get; set; }
        public string ShortText { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Action run when the entry is chosen; the handlers invoke it only when Enable is true.
        /// </summary>
        public Action Func { get; set; }
    }

    public partial class UcSearchInMenuStrip : UserControl
    {
        /// <summary>
        /// Replaced on every non-empty text change, so cancelling the old source stops an earlier,
        /// slower search from overwriting the list with stale results.
        /// </summary>
        private CancellationTokenSource _searchToken = new CancellationTokenSource();
        public UcSearchInMenuStrip()
        {
            InitializeComponent();
        }
        private IEnumerable<SearchInMenuStrip> _list;
        public void Init(ISearchInMenu menu)
        {
            try
            {
                listBox1.Visible = false;
                List<SearchInMenuStrip> items = new List<SearchInMenuStrip>();
                foreach (var item in menu.ListItems)
                {
                        items.Add(item);
                }
                // OrderBy on a bool puts false before true, so disabled entries come first.
                // OrderBy is stable, so menu order is kept within each group.
                _list = items?.OrderBy(q => q.Enable).ToList();
                // SearchAsync returns immediately until this is set.
                IsInited = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private bool IsInited { get; set; }
        /// <summary>
        /// The item at the binding source's current position, or null when the bound list is empty.
        /// </summary>
        private SearchInMenuStrip Current
        {
            get
            {
                return (SearchInMenuStrip)bindingSource1.Current;
            }
        }

        public event Action OnReleaseFocus;
        /// <summary>
        /// Listeners are notified first, then the list is hidden and the text cleared. Clearing the
        /// text fires TextChanged, which returns early on empty text, so no new search starts.
        /// SendToBack undoes the BringToFront done in TextChanged.
        /// </summary>
        public void ReleaseFocus()
        {
            try
            {
                OnReleaseFocus?.Invoke();
                listBox1.Visible = false;
                textBox1.Text = "";
                SendToBack();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task SearchAsync(string search, CancellationToken token)
        {
            IEnumerable<SearchInMenuStrip> res;
            try
            {
                if (((_list?.Any() ?? false) == false) || IsInited == false)
                {
                    return;
                }
                if (token.IsCancellationRequested)
                {
                    return;
                }
                if (string.IsNullOrEmpty(search))
                {
                    search = "";
                }

                res = _list;
                // Each piece of the search text returned here narrows the result on its own.
                var items = search.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (items?.Count > 0)
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    foreach (var item in items)
                    {
                        // Removes the Arabic tatweel character, so a word typed with that
                        // stretching character still matches the plain spelling.
                        var replacedItem = item.Replace("ـ", "");
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                        if (!string.IsNullOrEmpty(replacedItem) && replacedItem.Trim() != "")
                        {
                            // The Where calls chain lazily and combine as AND: typing two words
                            // keeps only the entries whose ShortText contains both. The match is
                            // an ordinal, case-sensitive Contains. Nothing is evaluated until
                            // ToList runs on the UI thread.
                            res = res.Where(x => x.ShortText.Contains(replacedItem));
                        }
                    }
                }
                if (token.IsCancellationRequested||this.IsDisposed)
                {
                    return;
                }
                // Applies the same disabled-first ordering as Init to the filtered result.
                res = res?.OrderBy(o => o.Enable);
                if (token.IsCancellationRequested || this.IsDisposed)
                {
                    return;
                }
                // BeginInvoke needs a window handle, so the search polls every 100 ms until the
                // handle exists, the control is disposed, or the token is cancelled (by a newer
                // search or the 60-second timeout).
                while (IsHandleCreated== false)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                // Queues the binding on the UI thread without waiting for it. The token is checked
                // again there because a newer keystroke may have cancelled this search while it
                // was queued.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || this.IsDisposed)
                        {
                            return;
                        }
                        if (!listBox1.Visible)
                        {
                            listBox1.Visible = true;
                        }
                        // Setting DataSource replaces the bound list; the deferred filters run at
                        // this point.
                        bindingSource1.DataSource = res?.ToList();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }

                }));


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Empty text does not search and does not change the list; this lets ReleaseFocus
                // clear the box quietly.
                if (string.IsNullOrEmpty(textBox1.Text))
                {
                    return;
                }
                this.BringToFront();
                _searchToken?.Cancel();
                // Each search gets a fresh source with a 60-second timeout. The task is not
                // awaited, and SearchAsync logs its own errors.
                _searchToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _searchToken.Token;
                Task.Run(() => SearchAsync(textBox1.Text, token));


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void listBox1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Disabled or missing entries are ignored, so Enter does nothing on them.
                    if (this.Current == null || !this.Current.Enable)
                    {
                        return;
                    }
                    listBox1.Visible = false;
                    textBox1.Text = "";
                    // Focus is released before Func runs, so the search control is already hidden
                    // and sent back when the chosen action starts.
                    this.ReleaseFocus();
                    Current?.Func?.Invoke();
                }
                else
                {
                    if (e.KeyCode == Keys.Up)
                    {
                        // Pressing Up on the first row moves focus back to the text box, so the
                        // arrow keys move between the box and the list.
                        if (listBox1.SelectedIndex == 0)
                        {
                            textBox1.Focus();
                        }
                    }
                }

                // Handled apart from the Enter/Up chain: Escape clears the search and releases
                // focus from the list.
                if (e.KeyCode == Keys.Escape)
                {
                    textBox1.Text = "";
                    listBox1.Visible = false;
                    ReleaseFocus();
                }



            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    listBox1.Focus();
                    // Forwards the same key event, so Enter in the box runs the current list entry
                    // just as Enter in the list does.
                    listBox1_KeyDown(sender, e);
                }
                else
                {
                    if (e.KeyCode == Keys.Escape)
                    {
                        // With the box already empty, Escape sends Tab to move focus to the next
                        // control. Otherwise the first Escape only clears the box, and a second
                        // one tabs away.
                        if (string.IsNullOrEmpty(textBox1.Text))
                        {
                            System.Windows.Forms.SendKeys.Send("{Tab}");
                            this.ReleaseFocus();
                            return;
                        }
                        textBox1.Text = "";
                        listBox1.Visible = false;
                        ReleaseFocus();
                    }
                    else
                    {
                        if (e.KeyCode == Keys.Down)
                        {
                            // Down moves from the box into the results list.
                            listBox1.Focus();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void listBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only characters that pass IsStringOrNumber are sent back to the text box.
                if (!e.KeyChar.IsStringOrNumber())
                {
                    return;
                }
                this.textBox1.Focus();
                // Replaces the whole search text with the typed character, which starts a new
                // search.
                this.textBox1.Text = e.KeyChar.ToString();
                // A start past the end is clamped to the text length, which puts the caret after
                // the last character.
                this.textBox1.SelectionStart = 9999;
                this.textBox1.SelectionLength = 0;


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ToolTip ttShow = new ToolTip();
                ttShow.SetToolTip(this.pictureBox1, "جستجو در لیست منوها");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Clicking the icon moves focus to the search box.
            this.textBox1.Focus();
        }

        private void listBox1_DoubleClick(object sender, EventArgs e)
        {
           try
            {
                // Double-click runs the current item with the same Enable check that Enter applies.
                if (this.Current == null || !this.Current.Enable)
                {
                    return;
                }
                listBox1.Visible = false;
                textBox1.Text = "";
                this.ReleaseFocus();
                Current?.Func?.Invoke();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
