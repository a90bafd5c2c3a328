/*
 * Wraps a TextBox and passes its text changes and key presses on as this control's own events,
 * logging any exception a subscriber throws instead of letting it escape. A grey hint label sits
 * over the right edge of the box; ShowHint keeps it visible only while IsSaerchBox is true and the
 * text is empty, and PlaceHint moves it on every resize. Text, selection, Font and Focus go
 * straight to the inner TextBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Serilog;

namespace FormCustom.UC
{
    /// <summary>
    /// A search text box for lists: it hands its text changes and keys on as OnTextChanged and
    /// OnKeyDown; as a search box (IsSaerchBox) it shows a grey "جستجو..." hint while empty.
    /// </summary>
    public class UcSearchBox : UserControl
    {
        /// <summary>
        /// These nested delegates hide System.EventHandler and KeyEventHandler inside this class,
        /// which is why the handlers below spell out System.EventArgs.
        /// </summary>
        public delegate void EventHandler(object sender, System.EventArgs e);

        public delegate void KeyEventHandler(object sender, KeyEventArgs e);

        public event EventHandler OnTextChanged;

        public event KeyEventHandler OnKeyDown;

        private readonly TextBox txtSearch;
        private readonly Label lblHint;
        private bool _isSearchBox = true;

        public UcSearchBox()
        {
            txtSearch = new TextBox
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.FixedSingle,
                RightToLeft = RightToLeft.Yes
            };
            lblHint = new Label
            {
                Text = "جستجو...",
                ForeColor = Color.Gray,
                BackColor = Color.Transparent,
                AutoSize = true,
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Cursor = Cursors.IBeam
            };
            txtSearch.TextChanged += txtSearch_TextChanged;
            txtSearch.KeyDown += txtSearch_KeyDown;
            // The label covers part of the box, so a click on it must still put the caret in the
            // text.
            lblHint.Click += (s, e) => txtSearch.Focus();
            Controls.Add(lblHint);
            Controls.Add(txtSearch);
            // Keeps the hint above the filled text box so it stays visible.
            lblHint.BringToFront();
            Size = new Size(200, 28);
            Resize += (s, e) => PlaceHint();
            PlaceHint();
        }

        /// <summary>Shows the search hint while the box is empty.</summary>
        [DefaultValue(true)]
        public bool IsSaerchBox
        {
            get => _isSearchBox;
            set
            {
                _isSearchBox = value;
                ShowHint();
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get => txtSearch.Text;
            set => txtSearch.Text = value;
        }

        public int SelectionStart
        {
            get => txtSearch.SelectionStart;
            set => txtSearch.SelectionStart = value;
        }

        public int SelectionLength
        {
            get => txtSearch.SelectionLength;
            set => txtSearch.SelectionLength = value;
        }

        public override Font Font
        {
            get => base.Font;
            set
            {
                // The null check covers a Font set before the constructor has created txtSearch.
                base.Font = value;
                if (txtSearch != null)
                    txtSearch.Font = value;
            }
        }

        /// <summary>
        /// Hides Control.Focus: only calls made through a UcSearchBox reference reach the inner
        /// box.
        /// </summary>
        public new bool Focus() => txtSearch.Focus();

        private void PlaceHint()
        {
            // Example: Width 200 and a hint 50 wide give x = 144, six pixels from the right edge;
            // Math.Max keeps it at 0 when the control is narrower than the hint, and y centres it
            // on the text box height.
            lblHint.Location = new Point(Math.Max(0, Width - lblHint.Width - 6), Math.Max(0, (txtSearch.Height - lblHint.Height) / 2));
            ShowHint();
        }

        private void ShowHint() => lblHint.Visible = _isSearchBox && txtSearch.TextLength == 0;

        private void txtSearch_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The hint is updated before subscribers run, so it is correct even when one of
                // them throws.
                ShowHint();
                OnTextChanged?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                // Logged with an empty message so typing continues after a failing subscriber.
                Log.Error(ex, "");
            }
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                OnKeyDown?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
