/*
 * A dialog to create a phone book group or rename an existing one. A new PhonBookGroup is made, or
 * the given one is edited with its Name shown in the text box. On save, GetData copies the cleaned
 * text into the record, then SaveAsync runs with a fresh cancellation token. The dialog closes
 * with OK only when the save returns true. Escape, F5 and Enter map to exit, save and moving to
 * the next field, and the text box turns yellow while it has focus.
 */
using System;
using System.ComponentModel;
using System.Threading;
using DevComponents.Editors;
using PayamakDAL.Business;
using Serilog;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using PacketParser;

namespace PayamakUi.Forms.FRMPhoneBook
{
    public partial class FRMGroup : CacheBaseForm
    {
        /// <summary>
        /// The group being created or edited; both constructors set it, and GetData and
        /// BtnSave_Click read it.
        /// </summary>
        private PhonBookGroup _cls;

        private IContainer components;
        internal GroupPanel GroupPanel1;
        internal System.Windows.Forms.Label LabelX1;
        internal TextBoxX TxtGroup;
        internal ButtonX btnExit;
        internal ButtonX BtnSave;
        internal GroupPanel GroupPanel2;

        public FRMGroup(string contextGuid):base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _cls = new PhonBookGroup();
                TxtGroup.Focus();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }

        public FRMGroup(string contextGuid, PhonBookGroup group) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _cls = group;
                TxtGroup.Text = _cls.Name;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }

        /// <summary>
        /// Copies the text box into _cls.Name, passed through FixString; it must run before
        /// SaveAsync so the saved record holds what was typed.
        /// </summary>
        private void GetData()
        {
            try
            {
                _cls.Name = TxtGroup.Text.FixString();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }

        /// <summary>
        /// Replaced on each save click; the previous source is cancelled first, so any earlier
        /// pending save gets a cancellation request.
        /// </summary>
        private CancellationTokenSource TokenSave;

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // F5 reaches this handler through PerformClick, so this check stops a save while
                // the button is disabled or hidden.
                if (!BtnSave.Enabled || !BtnSave.Visible)
                    return;
                GetData();
                TokenSave?.Cancel();
                TokenSave = new CancellationTokenSource();
                var token = TokenSave.Token;
                // A false result or an exception leaves the dialog open with the typed name still
                // there.
                if (await _cls.SaveAsync(token))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }

            }
            catch (Exception exceptionN)
            {
                Log.Error(exceptionN,"");
            }
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exceptionN)
            {
                Log.Error(exceptionN,"");
            }
        }

        private void FRMGroup_Load(object sender, EventArgs e)
        {
        }

        private void FRMGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var keyCode = e.KeyCode;
                if (keyCode == Keys.Escape)
                    btnExit.PerformClick();
                else if (keyCode == Keys.F5)
                    BtnSave.PerformClick();
                else if (keyCode == Keys.Enter)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception exceptionN)
            {
                Log.Error(exceptionN,"");
            }
        }

        private void TxtGroup_Enter(object sender, EventArgs e)
        {
            // Highlight while focused; TxtGroup_Leave sets it back to white.
            TxtGroup.BackColor = System.Drawing.Color.Yellow;
        }

        private void TxtGroup_Leave(object sender, EventArgs e)
        {
            TxtGroup.BackColor = System.Drawing.Color.White;
        }

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FRMGroup));
            GroupPanel1 = new GroupPanel();
            btnExit = new ButtonX();
            BtnSave = new ButtonX();
            GroupPanel2 = new GroupPanel();
            LabelX1 = new System.Windows.Forms.Label();
            TxtGroup = new TextBoxX();
            GroupPanel1.SuspendLayout();
            GroupPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // GroupPanel1
            // 
            GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            GroupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            GroupPanel1.Controls.Add(btnExit);
            GroupPanel1.Controls.Add(BtnSave);
            GroupPanel1.Controls.Add(GroupPanel2);
            GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            GroupPanel1.Dock = DockStyle.Fill;
            GroupPanel1.Location = new System.Drawing.Point(0, 0);
            GroupPanel1.Name = "GroupPanel1";
            GroupPanel1.Size = new System.Drawing.Size(212, 90);
            GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            GroupPanel1.Style.BackColorGradientAngle = 90;
            GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderBottomWidth = 3;
            GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderLeftWidth = 3;
            GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderRightWidth = 3;
            GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderTopWidth = 3;
            GroupPanel1.Style.CornerDiameter = 4;
            GroupPanel1.Style.CornerType = eCornerType.Rounded;
            GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Center;
            GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            GroupPanel1.TabIndex = 0;
            // 
            // btnExit
            // 
            btnExit.AccessibleRole = AccessibleRole.PushButton;
            btnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnExit.ColorTable = eButtonColor.BlueOrb;
            btnExit.Image = (System.Drawing.Image)resources.GetObject("btnExit.Image");
            btnExit.Location = new System.Drawing.Point(3, 50);
            btnExit.Name = "btnExit";
            btnExit.Size = new System.Drawing.Size(27, 31);
            btnExit.Style = eDotNetBarStyle.StyleManagerControlled;
            btnExit.TabIndex = 2;
            btnExit.TabStop = false;
            btnExit.Click += btnExit_Click;
            // 
            // BtnSave
            // 
            BtnSave.AccessibleRole = AccessibleRole.PushButton;
            BtnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnSave.ColorTable = eButtonColor.BlueOrb;
            BtnSave.Image = (System.Drawing.Image)resources.GetObject("BtnSave.Image");
            BtnSave.Location = new System.Drawing.Point(33, 50);
            BtnSave.Name = "BtnSave";
            BtnSave.Size = new System.Drawing.Size(27, 31);
            BtnSave.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnSave.TabIndex = 1;
            BtnSave.Click += BtnSave_Click;
            // 
            // GroupPanel2
            // 
            GroupPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GroupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            GroupPanel2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            GroupPanel2.Controls.Add(LabelX1);
            GroupPanel2.Controls.Add(TxtGroup);
            GroupPanel2.DisabledBackColor = System.Drawing.Color.Empty;
            GroupPanel2.Location = new System.Drawing.Point(3, 3);
            GroupPanel2.Name = "GroupPanel2";
            GroupPanel2.Size = new System.Drawing.Size(201, 39);
            GroupPanel2.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            GroupPanel2.Style.BackColorGradientAngle = 90;
            GroupPanel2.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            GroupPanel2.Style.BorderBottom = eStyleBorderType.Solid;
            GroupPanel2.Style.BorderBottomWidth = 2;
            GroupPanel2.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            GroupPanel2.Style.BorderLeft = eStyleBorderType.Solid;
            GroupPanel2.Style.BorderLeftWidth = 2;
            GroupPanel2.Style.BorderRight = eStyleBorderType.Solid;
            GroupPanel2.Style.BorderRightWidth = 2;
            GroupPanel2.Style.BorderTop = eStyleBorderType.Solid;
            GroupPanel2.Style.BorderTopWidth = 2;
            GroupPanel2.Style.CornerDiameter = 4;
            GroupPanel2.Style.CornerType = eCornerType.Rounded;
            GroupPanel2.Style.TextAlignment = eStyleTextAlignment.Center;
            GroupPanel2.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            GroupPanel2.Style.TextLineAlignment = eStyleTextAlignment.Near;
            GroupPanel2.StyleMouseDown.CornerType = eCornerType.Square;
            GroupPanel2.StyleMouseOver.CornerType = eCornerType.Square;
            GroupPanel2.TabIndex = 0;
            // 
            // LabelX1
            // 
            LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX1.BackColor = System.Drawing.Color.Transparent;
            LabelX1.Text = "";
            LabelX1.Location = new System.Drawing.Point(146, 5);
            LabelX1.Name = "LabelX1";
            LabelX1.Size = new System.Drawing.Size(48, 23);
            LabelX1.TabIndex = 0;
            LabelX1.Text = "نام گروه  :";
            // 
            // TxtGroup
            // 
            TxtGroup.Border.Class = "TextBoxBorder";
            TxtGroup.Border.CornerType = eCornerType.Square;
            TxtGroup.Location = new System.Drawing.Point(5, 5);
            TxtGroup.Name = "TxtGroup";
            TxtGroup.Size = new System.Drawing.Size(130, 20);
            TxtGroup.TabIndex = 1;
            TxtGroup.Enter += TxtGroup_Enter;
            TxtGroup.Leave += TxtGroup_Leave;
            // 
            // FRMGroup
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(212, 90);
            Controls.Add(GroupPanel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMGroup";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "گروه";
            Load += FRMGroup_Load;
            KeyDown += FRMGroup_KeyDown;
            GroupPanel1.ResumeLayout(false);
            GroupPanel2.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
