/*
 * A collapsible report filter for choosing an account scope: a range between two codes, one
 * specific code, or all accounts. Three radio buttons pick the mode. Their CheckedChanged handlers
 * call RefreshPanel, which enables only the matching inputs, and RefreshTitle, which writes a
 * summary of the choice into the pane's second header line; the code boxes' TextChanged handlers
 * refresh that summary while typing. Callers read Type, Code_1, Code_2 and Code_Special, which
 * turn radio state and box text into numeric bounds and a code string. The pane's Resize keeps
 * this control sized to the pane, and ContextGuid is forwarded to the pane and every code box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities.Interfaces;
using PacketParser;
using Microsoft.Data.SqlClient;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public class UCKol : UserControl, IHasContext
    {
        /// <summary>
        /// The collapsible pane; its Expand value drives Enable and its Size drives this control's
        /// Size.
        /// </summary>
        internal UCPanel UcPane1;
        internal System.Windows.Forms.Panel PanelUser;
        /// <summary>
        /// Groups both range boxes and their labels so a single Enabled toggle covers them; the
        /// designer leaves it disabled until RefreshPanel runs.
        /// </summary>
        private System.Windows.Forms.Panel PanelBetweenCode;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label2;
        /// <summary>
        /// All three mode buttons share PanelUser as their parent, so WinForms treats them as one
        /// group and checking one unchecks the others.
        /// </summary>
        private System.Windows.Forms.RadioButton RBAllCodes;
        private System.Windows.Forms.RadioButton RBFromCode;
        internal TextBoxCodeKol TXTSpecialCode;
        internal TextBoxCodeKol TXTCode2;
        internal TextBoxCodeKol TXTCode1;
        internal System.Windows.Forms.RadioButton RBSpecialCode;
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // base.Dispose runs in the finally block, so the control is still torn down if
            // disposing components throws.
            try
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds every child control, nests the range boxes in PanelBetweenCode and that panel in
        /// PanelUser, and wires all event handlers; RBFromCode is checked here, so range mode is
        /// the starting choice. Layout is suspended until the end so all positions apply in one
        /// pass.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PanelUser = new System.Windows.Forms.Panel();
            this.TXTSpecialCode = new TextBoxCodeKol();
            this.PanelBetweenCode = new System.Windows.Forms.Panel();
            this.TXTCode2 = new TextBoxCodeKol();
            this.TXTCode1 = new TextBoxCodeKol();
            this.Label1 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.RBSpecialCode = new System.Windows.Forms.RadioButton();
            this.RBAllCodes = new System.Windows.Forms.RadioButton();
            this.RBFromCode = new System.Windows.Forms.RadioButton();
            this.UcPane1 = new UCPanel();
            this.PanelUser.SuspendLayout();
            this.PanelBetweenCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelUser
            // 
            this.PanelUser.BackColor = System.Drawing.Color.Transparent;
            this.PanelUser.Controls.Add(this.TXTSpecialCode);
            this.PanelUser.Controls.Add(this.PanelBetweenCode);
            this.PanelUser.Controls.Add(this.RBSpecialCode);
            this.PanelUser.Controls.Add(this.RBAllCodes);
            this.PanelUser.Controls.Add(this.RBFromCode);
            this.PanelUser.Location = new System.Drawing.Point(3, 35);
            this.PanelUser.Name = "PanelUser";
            this.PanelUser.Size = new System.Drawing.Size(507, 91);
            this.PanelUser.TabIndex = 1;
            // 
            // TXTSpecialCode
            // 
            this.TXTSpecialCode.Access = null;
            this.TXTSpecialCode.BackColor = System.Drawing.Color.White;
            this.TXTSpecialCode.ContextGuid = null;
            this.TXTSpecialCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTSpecialCode.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.TXTSpecialCode.Location = new System.Drawing.Point(238, 42);
            this.TXTSpecialCode.Name = "TXTSpecialCode";
            this.TXTSpecialCode.Size = new System.Drawing.Size(100, 21);
            this.TXTSpecialCode.TabIndex = 2;
            this.TXTSpecialCode.TextChanged += new System.EventHandler(this.TXTSpecialCode_TextChanged);
            this.TXTSpecialCode.GotFocus += new System.EventHandler(this.TXTSpecialCode_GotFocus);
            this.TXTSpecialCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTSpecialCode_KeyDown);
            this.TXTSpecialCode.LostFocus += new System.EventHandler(this.TXTSpecialCode_LostFocus);
            // 
            // PanelBetweenCode
            // 
            this.PanelBetweenCode.BackColor = System.Drawing.Color.Transparent;
            this.PanelBetweenCode.Controls.Add(this.TXTCode2);
            this.PanelBetweenCode.Controls.Add(this.TXTCode1);
            this.PanelBetweenCode.Controls.Add(this.Label1);
            this.PanelBetweenCode.Controls.Add(this.Label2);
            this.PanelBetweenCode.Enabled = false;
            this.PanelBetweenCode.Location = new System.Drawing.Point(16, 6);
            this.PanelBetweenCode.Name = "PanelBetweenCode";
            this.PanelBetweenCode.Size = new System.Drawing.Size(372, 30);
            this.PanelBetweenCode.TabIndex = 5;
            // 
            // TXTCode2
            // 
            this.TXTCode2.Access = null;
            this.TXTCode2.BackColor = System.Drawing.Color.White;
            this.TXTCode2.ContextGuid = null;
            this.TXTCode2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTCode2.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.TXTCode2.Location = new System.Drawing.Point(46, 8);
            this.TXTCode2.Name = "TXTCode2";
            this.TXTCode2.Size = new System.Drawing.Size(86, 21);
            this.TXTCode2.TabIndex = 7;
            this.TXTCode2.TextChanged += new System.EventHandler(this.TXTToCode_TextChanged);
            // 
            // TXTCode1
            // 
            this.TXTCode1.Access = null;
            this.TXTCode1.BackColor = System.Drawing.Color.White;
            this.TXTCode1.ContextGuid = null;
            this.TXTCode1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTCode1.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.TXTCode1.Location = new System.Drawing.Point(222, 8);
            this.TXTCode1.Name = "TXTCode1";
            this.TXTCode1.Size = new System.Drawing.Size(100, 21);
            this.TXTCode1.TabIndex = 6;
            this.TXTCode1.TextChanged += new System.EventHandler(this.TXTFromCode_TextChanged);
            // 
            // Label1
            // 
            this.Label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label1.Location = new System.Drawing.Point(328, 8);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(41, 21);
            this.Label1.TabIndex = 0;
            this.Label1.Text = "از کد :";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label2
            // 
            this.Label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Label2.Location = new System.Drawing.Point(138, 8);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(38, 21);
            this.Label2.TabIndex = 1;
            this.Label2.Text = "تا کد :";
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // RBSpecialCode
            // 
            this.RBSpecialCode.BackColor = System.Drawing.Color.Transparent;
            this.RBSpecialCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBSpecialCode.ForeColor = System.Drawing.Color.Black;
            this.RBSpecialCode.Location = new System.Drawing.Point(353, 36);
            this.RBSpecialCode.Name = "RBSpecialCode";
            this.RBSpecialCode.Size = new System.Drawing.Size(147, 28);
            this.RBSpecialCode.TabIndex = 2;
            this.RBSpecialCode.Text = "کد حساب بخصوص ";
            this.RBSpecialCode.UseVisualStyleBackColor = false;
            this.RBSpecialCode.CheckedChanged += new System.EventHandler(this.RBSpecialFullCode_CheckedChanged);
            this.RBSpecialCode.KeyDown += new KeyEventHandler(this.RBSpecialCode_KeyDown);
            // 
            // RBAllCodes
            // 
            this.RBAllCodes.BackColor = System.Drawing.Color.Transparent;
            this.RBAllCodes.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBAllCodes.ForeColor = System.Drawing.Color.Black;
            this.RBAllCodes.Location = new System.Drawing.Point(353, 64);
            this.RBAllCodes.Name = "RBAllCodes";
            this.RBAllCodes.Size = new System.Drawing.Size(147, 28);
            this.RBAllCodes.TabIndex = 4;
            this.RBAllCodes.Text = "کلیه حسابها";
            this.RBAllCodes.UseVisualStyleBackColor = false;
            this.RBAllCodes.CheckedChanged += new System.EventHandler(this.RBAllCodes_CheckedChanged);
            // 
            // RBFromCode
            // 
            this.RBFromCode.BackColor = System.Drawing.Color.Transparent;
            this.RBFromCode.Checked = true;
            this.RBFromCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.RBFromCode.ForeColor = System.Drawing.Color.Black;
            this.RBFromCode.Location = new System.Drawing.Point(394, 8);
            this.RBFromCode.Name = "RBFromCode";
            this.RBFromCode.Size = new System.Drawing.Size(106, 28);
            this.RBFromCode.TabIndex = 0;
            this.RBFromCode.TabStop = true;
            this.RBFromCode.Text = "بین دو کد حساب";
            this.RBFromCode.UseVisualStyleBackColor = false;
            this.RBFromCode.CheckedChanged += new System.EventHandler(this.RBFromFullCode_CheckedChanged);
            this.RBFromCode.KeyDown += new KeyEventHandler(this.RBFromCode_KeyDown);
            // 
            // UcPane1
            // 
            this.UcPane1.ContextGuid = null;
            this.UcPane1.Expand = true;
            this.UcPane1.HeaderText = "حساب کل";
            this.UcPane1.HeaderText2 = "";
            this.UcPane1.IsShowPic = true;
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(513, 127);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Resize += new System.EventHandler(this.UcPane1_Resize);
            // 
            // UCKol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelUser);
            this.Controls.Add(this.UcPane1);
            this.Name = "UCKol";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 128);
            this.PanelUser.ResumeLayout(false);
            this.PanelUser.PerformLayout();
            this.PanelBetweenCode.ResumeLayout(false);
            this.PanelBetweenCode.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Backing field written only by the Enable setter.
        /// </summary>
        private bool _Enable;
        public UCKol()
        {
            // Must run first, because every later step uses controls created there.
            InitializeComponent();
            // PanelUser is moved into the pane's MainPanel so it shows inside the collapsible
            // area, and Top is reset because the designer placed it 35 pixels down on the control
            // itself.
            this.UcPane1.MainPanel.Controls.Add(this.PanelUser);
            this.PanelUser.Top = 0;
            RefreshPanel();
            // The Enable setter ignores the assigned value and copies UcPane1.Expand, so this
            // self-assignment re-reads the pane state and sets the header to the current choice or
            // to "disabled".
            Enable = Enable;
        }

        private bool _ISKol;

        public bool ISKol
        {
            get
            {
                return _ISKol;
            }

            set
            {
                _ISKol = value;
            }
        }

        public bool Enable
        {
            get
            {
                return _Enable;
            }

            set
            {
                // The incoming value is discarded; Enable always mirrors whether the pane is
                // expanded, so writing false to it does not disable an expanded panel.
                _Enable = UcPane1.Expand;
                if (_Enable)
                {
                    RefreshTitle();
                }
                else
                {
                    UcPane1.HeaderText2 = "غیر فعال";
                }
            }
        }

        public void UcPane1_Resize(object sender, EventArgs e)
        {
            
            // The control follows the pane's size, so collapsing or expanding the pane shrinks or
            // grows the whole filter.
            Size = UcPane1.Size;
        }

        /// <summary>
        /// Repeats the constructor's sync of Enable and Size with the pane, so a pane state changed
        /// after construction is picked up.
        /// </summary>
        public void UCUser_Load(object sender, EventArgs e)
        {
            Enable = Enable;
            Size = UcPane1.Size;
        }

        /// <summary>
        /// Range start. It is 0 unless the range option is selected; an empty, unparsable or zero
        /// entry becomes 1, so "0" and "" both read as code 1.
        /// </summary>
        public long Code_1
        {
            get
            {
                if (RBFromCode.Checked)
                {
                    // The text is parsed twice, once to test and once to return; for example "250"
                    // returns 250, while "0" or "" returns 1.
                    if (Utilities.ParseToLong(TXTCode1.Text, 0L) != 0L)
                    {
                        return Utilities.ParseToLong(TXTCode1.Text, 0L);
                    }
                    else
                    {
                        return 1L;
                    }
                }
                return 0L;
            }

            set
            {
                // Writes the box whatever mode is selected; assigning 0 stores "0", which the
                // getter reads back as 1 in range mode.
                TXTCode1.Text = value.ToString().Trim();
            }
        }

        public long Code_2
        {
            get
            {
                // For example "5000" returns 5000 and "" returns 9999999.
                if (RBFromCode.Checked)
                {
                    // A blank end box reads as the same open end, 9999999, as all accounts.
                    return Utilities.ParseToLong(TXTCode2.Text, 0L) != 0L ? Utilities.ParseToLong(TXTCode2.Text, 0L) : 9999999;
                }
                else
                {
                    // Outside range mode the upper bound is 9999999 for "all accounts" and 0 for a
                    // specific code, so callers can filter "all" as 0 to 9999999 without checking
                    // Type.
                    return RBAllCodes.Checked ? 9999999 : 0;
                }
            }

            set
            {
                // Like Code_1, this writes the box even when range mode is not selected.
                TXTCode2.Text = value.ToString().Trim();
            }
        }

        public string Code_Special
        {
            get
            {
                // Returns "" whenever the specific option is not selected, even if the text box
                // still holds a code.
                if (RBSpecialCode.Checked)
                {
                    return TXTSpecialCode.Text.Trim();
                }
                else
                {
                    return "";
                }
            }

            set
            {
                // Unlike the getter, the setter does not trim, so surrounding spaces stay visible
                // in the box.
                TXTSpecialCode.Text = value;
            }
        }

        /// <summary>
        /// The three radio buttons decide the mode in this order; any state with neither range nor
        /// specific checked counts as All.
        /// </summary>
        public SearchType Type
        {
            get
            {
                if (RBFromCode.Checked)
                {
                    return SearchType.FromCode2Code;
                }
                else if (RBSpecialCode.Checked)
                {
                    return SearchType.SpecialCode;
                }
                else
                {
                    return SearchType.All;
                }
            }

            set
            {
                // Checking a button fires CheckedChanged on it and on the button it unchecks, so
                // the panel and title refresh through those handlers, but only when the checked
                // state actually changes.
                switch (value)
                {
                    case SearchType.FromCode2Code:
                        {
                            RBFromCode.Checked = true;
                            break;
                        }

                    case SearchType.SpecialCode:
                        {
                            RBSpecialCode.Checked = true;
                            break;
                        }

                    // Any value other than the two named modes selects "all accounts".
                    default:
                        {
                            RBAllCodes.Checked = true;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Runs both when this button gains and when it loses the check, so a single mode switch
        /// refreshes more than once.
        /// </summary>
        public void RBAllCodes_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        /// <summary>
        /// Shown in the pane's second header line. The range text uses Code_1 and Code_2, so an
        /// empty start box shows as 1 and an empty end box as 9999999, not blank.
        /// </summary>
        private void RefreshTitle()
        {
            // Type is tested in the same precedence it uses itself, so the header always matches
            // the mode callers will read.
            if (Type == SearchType.SpecialCode)
            {
                UcPane1.HeaderText2 = "کد '" + Code_Special + "'";
            }
            else if (Type == SearchType.FromCode2Code)
            {
                // With "100" in the start box and the end box empty, the header shows 100 and
                // 9999999.
                UcPane1.HeaderText2 = "از کد '" + Code_1.ToString() + "' تا کد '" + Code_2.ToString() + "'";
            }
            else
            {
                UcPane1.HeaderText2 = "کلیه حسابها";
            }
        }

        /// <summary>
        /// Wired to TXTCode1, the range start box.
        /// </summary>
        private void TXTFromCode_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        private void TXTSpecialCode_GotFocus(object sender, EventArgs e)
        {
            // Highlights the box only while it has focus; LostFocus puts white back.
            TXTSpecialCode.BackColor = Color.Yellow;
        }

        private void TXTSpecialCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Other keys pass through to the box unchanged.
            if (e.KeyCode == Keys.Return)
            {
                // Enter moves to the next control the same way Tab does.
                SendKeys.Send("{Tab}");
            }
        }

        private void TXTSpecialCode_LostFocus(object sender, EventArgs e)
        {
            TXTSpecialCode.BackColor = Color.White;
        }

        private void TXTSpecialCode_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        /// <summary>
        /// Wired to TXTCode2, the range end box.
        /// </summary>
        private void TXTToCode_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        /// <summary>
        /// Only the input of the selected mode is editable; the constructor applies this once so the
        /// initial state matches the option checked in the designer.
        /// </summary>
        private void RefreshPanel()
        {
            // When "all accounts" is selected, both lines come out false, leaving every input
            // disabled.
            PanelBetweenCode.Enabled = RBFromCode.Checked;
            TXTSpecialCode.Enabled = RBSpecialCode.Checked;
        }

        /// <summary>
        /// Wired to RBFromCode.
        /// </summary>
        private void RBFromFullCode_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        /// <summary>
        /// Wired to RBSpecialCode.
        /// </summary>
        private void RBSpecialFullCode_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        public void RBSpecialCode_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        /// <summary>
        /// Enter on a mode button jumps straight to that mode's first input box.
        /// </summary>
        public void RBFromCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Skips the end box and lands on the start box, TXTCode1.
                TXTCode1.Focus();
            }
        }

        public void RBSpecialCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                TXTSpecialCode.Focus();
            }
        }

        private string _contextGuid;
        public string ContextGuid
        {
            get
            {
                return _contextGuid;
            }

            // The context id is pushed to the pane and every code box, so set it after
            // construction and again if it changes.
            set
            {
                _contextGuid = value;
                // Reads back the property just set, so each child receives the same value as the
                // field.
                UcPane1.ContextGuid = ContextGuid;
                TXTCode1.ContextGuid = ContextGuid;
                TXTCode2.ContextGuid = ContextGuid;
                TXTSpecialCode.ContextGuid = ContextGuid;
            }
        }
        /// <summary>
        /// Stored as short; All is 0, so a default SearchType means all accounts.
        /// </summary>
        public enum SearchType : short
        {
            All,
            /// <summary>
            /// FromCode2Code is 1 and SpecialCode is 2 by declaration order, so reordering the
            /// members changes the stored numbers.
            /// </summary>
            FromCode2Code,
            SpecialCode,
        }

    }
}
