using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace FormCustom.CurrencyTextBox
{
    /// <summary>
    /// The input settings the forms' designers give the date box: its frame, Enter moving on and Escape
    /// closing the form, the look while it has the focus, and the message when it is left empty.
    /// </summary>
    public partial class DateBoxFa
    {
        private Color _colorBeforeFocus, _foreColorBeforeFocus;
        private Font _fontBeforeFocus;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public BoxStyle Border { get; } = new BoxStyle();

        /// <summary>Enter moves the focus to the next control, as Tab does.</summary>
        public bool EnterToTab { get; set; }

        /// <summary>Escape closes the form that holds the box.</summary>
        public bool EscToClose { get; set; }

        public Color FocusBackColor { get; set; } = Color.Empty;
        public Color FocusForeColor { get; set; } = Color.Empty;
        public Font FocusFont { get; set; }

        /// <summary>The whole date is selected when the box gets the focus.</summary>
        public bool FocusTextSelect { get; set; }

        /// <summary>Shown when the box is left empty (no message when empty).</summary>
        public string MessegeEmpty { get; set; } = "";

        /// <summary>The empty message comes as a message box.</summary>
        public bool MessageEmptyShowDialog { get; set; }

        /// <summary>The empty message comes as a tip beside the box, on its right or (false) its left.</summary>
        public bool MessegeEmptyShowInForm { get; set; }
        public bool MessegeEmptyInFormRight { get; set; } = true;

        /// <summary>Designer settings of the date tip; the tip itself follows FarsyDateStyle.</summary>
        public bool ShowNameOfDayOnToolTip { get; set; }
        public bool ShowToolTipText { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (EnterToTab && e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                FindForm()?.SelectNextControl(this, !e.Shift, true, true, true);
                return;
            }
            if (EscToClose && e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                FindForm()?.Close();
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            _colorBeforeFocus = BackColor;
            _foreColorBeforeFocus = ForeColor;
            _fontBeforeFocus = Font;
            if (!FocusBackColor.IsEmpty) BackColor = FocusBackColor;
            if (!FocusForeColor.IsEmpty) ForeColor = FocusForeColor;
            if (FocusFont != null) Font = FocusFont;
            base.OnEnter(e);
            if (FocusTextSelect && IsHandleCreated)
                BeginInvoke(new Action(SelectAll));
        }

        protected override void OnLeave(EventArgs e)
        {
            if (_fontBeforeFocus != null)
            {
                BackColor = _colorBeforeFocus;
                ForeColor = _foreColorBeforeFocus;
                Font = _fontBeforeFocus;
            }
            base.OnLeave(e);
            if (TextLength > 0 || string.IsNullOrEmpty(MessegeEmpty)) return;
            if (MessageEmptyShowDialog)
                MessageBox.Show(FindForm(), MessegeEmpty, "", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            else if (MessegeEmptyShowInForm && TT != null)
                TT.Show(MessegeEmpty, this, MessegeEmptyInFormRight ? Width : -Width, 0, 2000);
        }
    }
}
