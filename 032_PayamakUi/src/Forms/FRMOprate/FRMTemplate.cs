/*
 * Modal dialog for editing one SMS template. The constructor takes the template to edit and fills
 * the text boxes and the date box from it. Accept, by button or F5, copies the controls back into
 * that same instance through GetData and requires a non-empty title and content. It then saves
 * asynchronously and closes with DialogResult.OK only when the save reports success. Escape and
 * the exit button close with Cancel, and Return moves focus to the next control.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using PayamakDAL.Business;
using PayamakUi.Properties;
using PacketParser;
using Serilog;
using PayamakDAL;

namespace PayamakUi.Forms.FRMOprate
{
    public class FRMTemplate : CacheBaseForm
    {
        private IContainer components;
        internal GroupPanel GroupPanel1;
        internal ButtonX BtnAccept;
        internal GroupPanel GroupPanel2;
        internal Label LblContent;
        internal Label LBlTitle;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDate;
        internal ButtonX BtnExit_Sound;
        internal Label LabelX2;
        internal TextBoxX TxtTitle;
        internal Label LabelX1;
        internal BindingSource PhoneBookGroupBindingSource;
        internal TextBoxX TXTGroupName;
        internal PayamakUi.UC.UCSMS.UCSMS TXTContent;

        private SMSTemplate _cls = new SMSTemplate("");
        /// <summary>
        /// Token source for the current save; it is replaced on each Accept so that an earlier save
        /// can be cancelled.
        /// </summary>
        private CancellationTokenSource _tokenSave = new CancellationTokenSource();

        public FRMTemplate(string contextGuid,SMSTemplate  template) : base(contextGuid)
        {
            // Thrown before the try block, so a null template reaches the caller instead of only
            // being logged.
            if (template == null)
                throw new ArgumentNullException(nameof(template));

            try
            {
                _cls = template;

                InitializeComponent();

                KeyDown += FRMTemplate_KeyDown;
                this.TXTGroupName.Focus();


                    // Group name, title, content and date are loaded from the template; saving
                    // overwrites those members of the same instance with whatever is typed.
                    TXTGroupName.Text = template.GroupName;
                    TxtTitle.Text = template.Title;
                    TXTContent.Text = template.Content;
                    TXTDate.MiladiDate = template.DateRegister;
               
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                // Accept is also reached through F5 via PerformClick, so the click is ignored here
                // while the button is disabled or hidden.
                if (!this.BtnAccept.Enabled || !this.BtnAccept.Visible)
                    return;

                // GetData runs before validation, so the template instance is updated even when a
                // check below fails and the dialog stays open.
                GetData();

                if (TxtTitle.Text == "")
                {

                    MessageBox.Show("لطفا عنوان الگو را پر نمائید", "خطا", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    TxtTitle.Focus();
                    return;
                }

                if (TXTContent.Text == "")
                {
                    MessageBox.Show("لطفا متن الگو را پر نمائید", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    TXTContent.Focus();
                    return;
                }

                // Cancels the token of any save still awaiting from an earlier click before
                // starting a new one.
                _tokenSave?.Cancel();
                _tokenSave = new CancellationTokenSource();
                var token = _tokenSave.Token;

                // When SaveAsync returns false, the dialog stays open and no message is shown.
                if (await _cls.SaveAsync(token))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
     
              
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void GetData()
        {
            try
            {
                // Title and content pass through FixString and are trimmed; the group name is
                // stored exactly as typed.
                _cls.Title = PacketParser.Text.FixString(TxtTitle.Text).Trim();
                _cls.Content = PacketParser.Text.FixString(TXTContent.Text).Trim();
                _cls.DateRegister = TXTDate.MiladiDate;
                _cls.GroupName = TXTGroupName.Text;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    
        private void BtnExit_Sound_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FRMTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set in InitializeComponent, so these keys reach the form before
                // the focused control handles them.
                switch (e.KeyCode)
                {
                    case (Keys.Escape):

                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case (Keys.F5):
                        BtnAccept.PerformClick();
                        break;
                    case (Keys.Return):
                        // Return is turned into a Tab keystroke, which moves focus to the next
                        // control in tab order.
                        SendKeys.Send("{Tab}");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTGroupName_Enter(object sender, EventArgs e)
        {
            try
            {
                // Highlights the focused box in yellow, and the Leave handler resets it to white;
                // both handlers are wired only to TXTGroupName.
                if (sender is TextBox)
                {
                    TextBox tb = (TextBox) sender;
                    tb.BackColor = System.Drawing.Color.Yellow;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTGroupName_Leave(object sender, EventArgs e)
        {

            try
            {
                if (sender is TextBox)
                {
                    TextBox tb = (TextBox)sender;
                    tb.BackColor = System.Drawing.Color.White;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and layout; the fixed date set on TXTDate here is overwritten by the
        /// constructor with the template's date.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.GroupPanel1 = new GroupPanel();
            this.BtnExit_Sound = new ButtonX();
            this.GroupPanel2 = new GroupPanel();
            this.TXTContent = new PayamakUi.UC.UCSMS.UCSMS();
            this.TXTGroupName = new TextBoxX();
            this.LabelX2 = new Label();
            this.TxtTitle = new TextBoxX();
            this.LabelX1 = new Label();
            this.LblContent = new Label();
            this.LBlTitle = new Label();
            this.TXTDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.BtnAccept = new ButtonX();
            this.PhoneBookGroupBindingSource = new BindingSource(this.components);
            this.GroupPanel1.SuspendLayout();
            this.GroupPanel2.SuspendLayout();
            ((ISupportInitialize)(this.PhoneBookGroupBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.BtnExit_Sound);
            this.GroupPanel1.Controls.Add(this.GroupPanel2);
            this.GroupPanel1.Controls.Add(this.BtnAccept);
            this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel1.Dock = DockStyle.Fill;
            this.GroupPanel1.Location = new System.Drawing.Point(0, 0);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(393, 324);
            this.GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            this.GroupPanel1.TabIndex = 0;
            // 
            // BtnExit_Sound
            // 
            this.BtnExit_Sound.AccessibleRole = AccessibleRole.PushButton;
            this.BtnExit_Sound.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.BtnExit_Sound.ColorTable = eButtonColor.OrangeWithBackground;
            this.BtnExit_Sound.Image = Resources._1231;
            this.BtnExit_Sound.Location = new System.Drawing.Point(3, 285);
            this.BtnExit_Sound.Name = "BtnExit_Sound";
            this.BtnExit_Sound.Size = new System.Drawing.Size(29, 33);
            this.BtnExit_Sound.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BtnExit_Sound.TabIndex = 2;
            this.BtnExit_Sound.TabStop = false;
            this.BtnExit_Sound.Tooltip = "خروج";
            this.BtnExit_Sound.Click += new EventHandler(this.BtnExit_Sound_Click);
            // 
            // GroupPanel2
            // 
            this.GroupPanel2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.GroupPanel2.BackColor = System.Drawing.Color.Transparent;
            this.GroupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel2.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.GroupPanel2.Controls.Add(this.TXTContent);
            this.GroupPanel2.Controls.Add(this.TXTGroupName);
            this.GroupPanel2.Controls.Add(this.LabelX2);
            this.GroupPanel2.Controls.Add(this.TxtTitle);
            this.GroupPanel2.Controls.Add(this.LabelX1);
            this.GroupPanel2.Controls.Add(this.LblContent);
            this.GroupPanel2.Controls.Add(this.LBlTitle);
            this.GroupPanel2.Controls.Add(this.TXTDate);
            this.GroupPanel2.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel2.Location = new System.Drawing.Point(3, 3);
            this.GroupPanel2.Name = "GroupPanel2";
            this.GroupPanel2.Size = new System.Drawing.Size(382, 276);
            this.GroupPanel2.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GroupPanel2.Style.BackColorGradientAngle = 90;
            this.GroupPanel2.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GroupPanel2.Style.BorderBottom = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderBottomWidth = 2;
            this.GroupPanel2.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GroupPanel2.Style.BorderLeft = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderLeftWidth = 2;
            this.GroupPanel2.Style.BorderRight = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderRightWidth = 2;
            this.GroupPanel2.Style.BorderTop = eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderTopWidth = 2;
            this.GroupPanel2.Style.CornerDiameter = 4;
            this.GroupPanel2.Style.CornerType = eCornerType.Rounded;
            this.GroupPanel2.Style.TextAlignment = eStyleTextAlignment.Far;
            this.GroupPanel2.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GroupPanel2.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.GroupPanel2.StyleMouseDown.CornerType = eCornerType.Square;
            this.GroupPanel2.StyleMouseOver.CornerType = eCornerType.Square;
            this.GroupPanel2.TabIndex = 0;
            this.GroupPanel2.Text = "الگو";
            // 
            // TXTContent
            // 
            this.TXTContent.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.TXTContent.ContextGuid = null;
            this.TXTContent.Location = new System.Drawing.Point(3, 59);
            this.TXTContent.Name = "TXTContent";
            this.TXTContent.Size = new System.Drawing.Size(311, 176);
            this.TXTContent.TabIndex = 7;
            // 
            // TXTGroupName
            // 
            this.TXTGroupName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.TXTGroupName.Border.Class = "TextBoxBorder";
            this.TXTGroupName.Border.CornerType = eCornerType.Square;
            this.TXTGroupName.Location = new System.Drawing.Point(134, 7);
            this.TXTGroupName.Name = "TXTGroupName";
            this.TXTGroupName.Size = new System.Drawing.Size(180, 20);
            this.TXTGroupName.TabIndex = 1;
            this.TXTGroupName.Enter += new EventHandler(this.TXTGroupName_Enter);
            this.TXTGroupName.Leave += new EventHandler(this.TXTGroupName_Leave);
            // 
            // LabelX2
            // 
            this.LabelX2.Location = new System.Drawing.Point(74, 3);
            this.LabelX2.Name = "LabelX2";
            this.LabelX2.Size = new System.Drawing.Size(53, 23);
            this.LabelX2.TabIndex = 2;
            this.LabelX2.Text = "تاریخ ثبت  :";
            // 
            // TxtTitle
            // 
            this.TxtTitle.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.TxtTitle.Border.Class = "TextBoxBorder";
            this.TxtTitle.Border.CornerType = eCornerType.Square;
            this.TxtTitle.Location = new System.Drawing.Point(134, 32);
            this.TxtTitle.Name = "TxtTitle";
            this.TxtTitle.Size = new System.Drawing.Size(180, 20);
            this.TxtTitle.TabIndex = 5;
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.LabelX1.Location = new System.Drawing.Point(330, 3);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(45, 23);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "نام گروه :";
            // 
            // LblContent
            // 
            this.LblContent.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.LblContent.Location = new System.Drawing.Point(330, 87);
            this.LblContent.Name = "LblContent";
            this.LblContent.Size = new System.Drawing.Size(27, 23);
            this.LblContent.TabIndex = 6;
            this.LblContent.Text = "متن :";
            // 
            // LBlTitle
            // 
            this.LBlTitle.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.LBlTitle.Location = new System.Drawing.Point(330, 30);
            this.LBlTitle.Name = "LBlTitle";
            this.LBlTitle.Size = new System.Drawing.Size(34, 23);
            this.LBlTitle.TabIndex = 4;
            this.LBlTitle.Text = "عنوان :";
            // 
            // TXTDate
            // 
            this.TXTDate.AllowNull = false;
            this.TXTDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTDate.FarsyDateStyle = ((FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle)(1));
            this.TXTDate.Location = new System.Drawing.Point(3, 6);
            this.TXTDate.MiladiDate = new DateTime(2012, 9, 8, 17, 2, 27, 0);
            this.TXTDate.Name = "TXTDate";
            this.TXTDate.Size = new System.Drawing.Size(67, 20);
            this.TXTDate.TabIndex = 3;
            this.TXTDate.Text = "1391/06/18";
            this.TXTDate.TextAlign = HorizontalAlignment.Center;
            this.TXTDate.TootTipDelay = 500;
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.BtnAccept.ColorTable = eButtonColor.OrangeWithBackground;
            this.BtnAccept.Image = Resources.accept;
            this.BtnAccept.Location = new System.Drawing.Point(37, 285);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.Size = new System.Drawing.Size(29, 33);
            this.BtnAccept.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 1;
            this.BtnAccept.Click += new EventHandler(this.BtnAccept_Click);
            // 
            // FRMTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 324);
            this.Controls.Add(this.GroupPanel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMTemplate";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "الگوی پیام";
            this.GroupPanel1.ResumeLayout(false);
            this.GroupPanel2.ResumeLayout(false);
            this.GroupPanel2.PerformLayout();
            ((ISupportInitialize)(this.PhoneBookGroupBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
