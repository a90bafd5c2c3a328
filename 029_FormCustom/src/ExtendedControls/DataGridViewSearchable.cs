/*
 * Builds a DataGridView that overlays its own header panel, holding a label and a search text box,
 * at the top and a footer panel at the bottom, both added as child controls of the grid. The
 * constructor lays these out once and hooks grid events so that later size, row, data source and
 * scrollbar changes feed into width recalculation. Row, data source and scrollbar events go
 * through SetSearchBoxWidth, which cancels the previous token and starts two delayed async
 * updates, so a burst of events ends in a single update. Resize is handled at once by
 * SetSeatchBoxWidthResize without that delay. The delayed updates and Dispose share the
 * cancellation source and the _isDisposed flag, which is checked after each delay so that no
 * layout work runs on a disposed control.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.ExtendedControls
{
    public class DataGridViewSearchable : DataGridView
    {
		private bool _isDisposed;

		public DataGridViewSearchable()
            {
                 BorderStyle = BorderStyle.FixedSingle;

                  // Both panels start narrower than the grid by the scrollbar width; the chained
                  // assignment gives them the same width.
                  FooterPanel.Width = HeaderPanel.Width   = this.Width - VerticalScrollBar.Width;
                  FooterPanel.Visible = ShowFooterPanel;

                  VerticalScrollBar.Height = 80;

                  HeaderPanel.Visible = ShowSearchBox;
                  VerticalScrollBar.Dock = DockStyle.None;
                  VerticalScrollBar.Padding = new Padding(0, HeaderPanel.Height, 0, 0);

                  seachText.Text = "جستجو:";
                  seachText.Dock = DockStyle.Right;
                  seachText.BorderStyle = BorderStyle.None;
                  seachText.RightToLeft = RightToLeft.Yes;
                  seachText.AutoSize = false;
                  seachText.Height = HeaderPanel.Height;

                  // The label is sized to its text in the grid font; when hidden it gets zero
                  // width, so every later HeaderPanel.Width - seachText.Width gives the text box
                  // the whole header.
                  if (ShowSearchLabel)
                      seachText.Width = TextRenderer.MeasureText(seachText.Text, this.Font).Width;
                  else
                      seachText.Width = 0;

                  // The icon is a square matching the text box height, docked to the left inside
                  // the text box itself.
                  searchIcon.Size = new System.Drawing.Size(SearchBox.Height, SearchBox.Height -1);
                  searchIcon.SizeMode = PictureBoxSizeMode.StretchImage;
                  searchIcon.Dock = DockStyle.Left;

                  SearchBox.Font = this.Font;
                  SearchBox.TextAlign = SeachBoxTextAligmnet;
                  // With no label, Fill lets the text box take the whole header.
                  if (ShowSearchLabel)
                      SearchBox.Dock = DockStyle.Left;
                  else
                      SearchBox.Dock = DockStyle.Fill;

                  SearchBox.MaxLength = 100;
                  SearchBox.Width = HeaderPanel.Width - seachText.Width;
                  SearchBox.BorderStyle = BorderStyle.Fixed3D;
                  SearchBox.BackColor = System.Drawing.Color.White;
                  SearchBox.RightToLeft = this.RightToLeft;
                  SearchBox.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                  SearchBox.Controls.Add(searchIcon);

                  HeaderPanel.Controls.Add(seachText);
                  HeaderPanel.Controls.Add(SearchBox);


                  FooterPanel.Dock = DockStyle.Bottom;
                  FooterPanel.BorderStyle = BorderStyle.FixedSingle;
                  FooterPanel.BackColor = System.Drawing.Color.White;
                  // The footer height follows RowsCountBox and the header height follows the text
                  // box, whose height depends on its font.
                  FooterPanel.Height = RowsCountBox.Height;
                  FooterPanel.Width = this.Width;

                  HeaderPanel.BorderStyle = BorderStyle;
                  HeaderPanel.Visible = ShowSearchBox ;
                  HeaderPanel.Dock = DockStyle.Top;
                  HeaderPanel.Height = SearchBox.Height;

                  this.Controls.Add(HeaderPanel);
                  this.Controls.Add(FooterPanel);

                  // The column header text is bottom-aligned and padded at the top by the header
                  // panel height, so it shows below the panel that covers the top of the grid.
                  var hs = ColumnHeadersDefaultCellStyle.Clone();
                  hs.Alignment = DataGridViewContentAlignment.BottomCenter;
                  hs.Padding = new Padding(0, HeaderPanel.Height, 0, 0);
                  RowHeadersVisible = false;
                  ColumnHeadersDefaultCellStyle = hs;

                  AllowUserToAddRows = false;
                  AllowUserToDeleteRows = false;
                  this.AllowDrop = false;

                  this.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle { BackColor = System.Drawing.Color.White };
                  RowHeadersVisible = false;
                  SelectionMode = DataGridViewSelectionMode.FullRowSelect;

                  this.FontChanged += NpGridView_FontChanged;
                  this.Resize += (object sender, EventArgs e) => { SetSeatchBoxWidthResize(); };
                  this.RowsAdded += (object sender, DataGridViewRowsAddedEventArgs e) => { SetSearchBoxWidth(); };
                  this.RowsRemoved += (object sender, DataGridViewRowsRemovedEventArgs e) => { SetSearchBoxWidth(); };
                  this.DataSourceChanged += (object sender, EventArgs e) => { SetSearchBoxWidth(); };
                  this.VerticalScrollBar.VisibleChanged += (object sender, EventArgs e) => { SetSearchBoxWidth(); };

            }

        /// <summary>
        /// Re-measures the label for the new font; here the text box width is taken from the grid
        /// width, not the header panel width.
        /// </summary>
        private void NpGridView_FontChanged(object sender, EventArgs e)
        {
                    if (ShowSearchLabel)
                    {
                        seachText.Width = TextRenderer.MeasureText(seachText.Text, this.Font).Width;
                        SearchBox.Width = this.Width - seachText.Width;
                    }
                }



                public TextBox SearchBox { get; set; } = new TextBox();

                public Panel FooterPanel { get; set; } = new Panel();
                public Panel HeaderPanel { get; set; } = new Panel();

                public Label RowsCountBox { get; set; } = new Label();
                public Label ColumnSumBox { get; set; } = new Label();

                private PictureBox searchIcon = new PictureBox();
                private Label seachText = new Label();

                /// <summary>
                /// Replaced on every SetSearchBoxWidth call, so tokens handed to earlier calls
                /// become cancelled.
                /// </summary>
                CancellationTokenSource cancellation = new CancellationTokenSource();

                public bool ShowSearchBox { get; set; } = true;
                public bool SearchBoxInheritFont { get; set; } = true;
                public bool ShowSearchLabel { get; set; } = true;

                public bool ShowFooterPanel { get; set; } = true;

                public HorizontalAlignment SeachBoxTextAligmnet { get; set; } = HorizontalAlignment.Right;

                /// <summary>
                /// Hidden with new, so only assignments made through this type trigger the width
                /// update; assignments through a base DataGridView reference do not.
                /// </summary>
                public new int RowCount

                {

                    get
                    {
                        return base.RowCount;
                    }

                    set
                    {
                        base.RowCount = value;
                        SetSearchBoxWidth();

                    }

                }



                /// <summary>
                /// Debounces width updates: if ten rows are added one by one within 50 ms, each
                /// call cancels the previous token, and only the last pair of delayed updates finds
                /// its token live and runs. The 60000 ms timeout also cancels the token by itself
                /// after a minute.
                /// </summary>
                private void SetSearchBoxWidth()
                {
                    if (_isDisposed)
                        return;

                    cancellation?.Cancel();
                    cancellation = new CancellationTokenSource(60000);
                    var token = cancellation.Token;
                    SetSeatchBoxWidth(token);
                    if (ShowFooterPanel)
                        SetSeatchFooteridth(token);

                }

                private async void SetSeatchBoxWidth(CancellationToken token)
                {
                    await Task.Delay(50);

                    if (token.IsCancellationRequested || _isDisposed)
                        return;
                    // A scrollbar maximum above 1, together with a header that still spans the
                    // full grid width, is the case where the header must be made to fit.
                    if (VerticalScrollBar.Maximum > 1 && HeaderPanel.Width == this.Width)
                    {
                        SearchBox.Width = HeaderPanel.Width - seachText.Width;
                    }
                    else
                    {
                        if (SearchBox.Width == HeaderPanel.Width - seachText.Width)
                            SearchBox.Width = HeaderPanel.Width - seachText.Width;

                    }

                }


                private async void SetSeatchFooteridth(CancellationToken token)
                {
                    await Task.Delay(50);
                    if (token.IsCancellationRequested || _isDisposed)
                        return;
                    // When the scrollbar is in range and the header still spans the full width,
                    // both panels shrink by the scrollbar width. Otherwise they return to the full
                    // width only if the text box already matches header width minus label width.
                    if (VerticalScrollBar.Maximum > 1 && HeaderPanel.Width == this.Width)
                    {
                        FooterPanel.Width = HeaderPanel.Width = this.Width - VerticalScrollBar.Width;
                    }
                    else
                    {
                        if (SearchBox.Width == HeaderPanel.Width - seachText.Width)
                        {
                            FooterPanel.Width = HeaderPanel.Width = this.Width;
                        }
                    }

                }



                /// <summary>
                /// Recomputes both panels and the text box each time the control resizes, with no
                /// delay and no cancellation.
                /// </summary>
                private void SetSeatchBoxWidthResize()
                {
                    if (VerticalScrollBar.Maximum > 1)
                    {
                        FooterPanel.Width = HeaderPanel.Width = this.Width - VerticalScrollBar.Width;
                        SearchBox.Width = HeaderPanel.Width - seachText.Width;
                    }
                    else
                    {
                        FooterPanel.Width = HeaderPanel.Width = this.Width;
                        SearchBox.Width = HeaderPanel.Width - seachText.Width;
                    }
                }

                /// <summary>
                /// The flag is set before the base dispose so that delayed updates resuming
                /// afterwards return early, and any second call exits at once. Exceptions are
                /// logged through Serilog and not rethrown.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    try
                    {
                        if (_isDisposed)
                            return;

                        _isDisposed = true;
                        base.Dispose(disposing);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }


                }
    }
}
