/*
 * Small modal dialog that asks for an inventory-count sheet number and returns the matching sheet
 * to the caller. When it closes with DialogResult.OK, the caller can read AnbarGardaniObj,
 * MoveEzafatKosoorat (the checkbox state) and ChangeDate (whether the user agreed to take over
 * that sheet's date). A number that matches no sheet keeps the dialog open so it can be retyped. A
 * failure during lookup closes it with Cancel. The form disposes itself when it closes, and a flag
 * keeps a second Dispose call from doing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using Serilog;
using Stimulsoft.Base;
using PacketParser;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.AnbarGardani
{
    [DesignerGenerated]
    public class FRM_SelectNumberAnabrgardani : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose, so later Dispose calls return at once.
        /// </summary>
        private bool _isDisposed;

        public PrdAnbarGardaniBusiness AnbarGardaniObj;

        private System.ComponentModel.Container components;

        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        internal Label LabelX1;

        internal DevComponents.DotNetBar.ButtonX BTN_Ok;

        internal DevComponents.DotNetBar.Controls.CheckBoxX CB_MoveEzafatKosoorat;

        internal DevComponents.DotNetBar.Controls.TextBoxX TXT_NumberAnbarGardani;

        internal DevComponents.DotNetBar.ButtonX BTNCancel;

        /// <summary>
        /// Hides the base property so the form also counts as disposed once its own flag is set.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        public bool MoveEzafatKosoorat { get; private set; }
        /// <summary>
        /// Stays false unless the user answers Yes to the date question.
        /// </summary>
        public bool ChangeDate { get; private set; }
        public FRM_SelectNumberAnabrgardani(string contextGuid) : base(contextGuid)
        {
            this.InitializeComponent();
        }

        public void BTN_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The outputs are set only after a sheet is found and the date question is answered, so a
        /// caller that gets OK always has AnbarGardaniObj set.
        /// </summary>
        public async void BTN_Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // Text that does not parse becomes 0 and is looked up like any other number.
                var anbarGardaniObj = await PrdAnbarGardaniBusiness.GetByNumberAsync(
                    this.ContextGuid,
                    Utilities.ParseToInt(TXT_NumberAnbarGardani.Text, 0));
                // A null result means no sheet has that number: an error is shown and the dialog
                // stays open.
                if (anbarGardaniObj == null)
                {
                    MessageBox.Show(Utilities.GetTranslate("شماره برگه ی انبار گردانی صحیح نمی باشد"),
                        Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    return;
                }

                if (MessageBox.Show(Utilities.GetTranslate("آیا مایل به تغییر تاریخ  برگه انبارداری جاری به تاریخ این برگه هستید ؟"),
                        Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) ==
                    DialogResult.Yes)
                {
                    ChangeDate = true;
                }
                AnbarGardaniObj = anbarGardaniObj;
                MoveEzafatKosoorat = CB_MoveEzafatKosoorat.Checked;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show(Utilities.GetTranslate("شماره برگه ی انبار گردانی صحیح نمی باشد"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._isDisposed)
                    return;

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Closing calls Dispose(true) directly, and the flag stops it running twice.
        /// </summary>
        private void FRM_SelectNumberAnabrgardani_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Cancel closes with DialogResult.Cancel. Enter presses BTN_Ok because it is the
        /// AcceptButton.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BTNCancel = new DevComponents.DotNetBar.ButtonX();
            this.BTN_Ok = new DevComponents.DotNetBar.ButtonX();
            this.CB_MoveEzafatKosoorat = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.TXT_NumberAnbarGardani = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX1 = new System.Windows.Forms.Label();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.PanelEx1.Controls.Add(this.BTNCancel);
            this.PanelEx1.Controls.Add(this.BTN_Ok);
            this.PanelEx1.Controls.Add(this.CB_MoveEzafatKosoorat);
            this.PanelEx1.Controls.Add(this.TXT_NumberAnbarGardani);
            this.PanelEx1.Controls.Add(this.LabelX1);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Location = new System.Drawing.Point(0, 1);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(336, 148);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // BTNCancel
            // 
            this.BTNCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTNCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BTNCancel.Image = global::AccountingUi.Properties.Resources.delete1;
            this.BTNCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNCancel.Location = new System.Drawing.Point(12, 98);
            this.BTNCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BTNCancel.Name = "BTNCancel";
            this.BTNCancel.Size = new System.Drawing.Size(74, 36);
            this.BTNCancel.TabIndex = 5;
            this.BTNCancel.TabStop = false;
            this.BTNCancel.Text = "[انصراف]";
            this.BTNCancel.Click += new System.EventHandler(this.BTN_Cancel_Click);
            // 
            // BTN_Ok
            // 
            this.BTN_Ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTN_Ok.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTN_Ok.Font = new System.Drawing.Font("B Titr", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTN_Ok.Image = global::AccountingUi.Properties.Resources.accept;
            this.BTN_Ok.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BTN_Ok.Location = new System.Drawing.Point(92, 98);
            this.BTN_Ok.Name = "BTN_Ok";
            this.BTN_Ok.Size = new System.Drawing.Size(74, 36);
            this.BTN_Ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.BTN_Ok.TabIndex = 4;
            this.BTN_Ok.Text = "[تائید]";
            this.BTN_Ok.Click += new System.EventHandler(this.BTN_Ok_Click);
            // 
            // CB_MoveEzafatKosoorat
            // 
            this.CB_MoveEzafatKosoorat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CB_MoveEzafatKosoorat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.CB_MoveEzafatKosoorat.Location = new System.Drawing.Point(159, 66);
            this.CB_MoveEzafatKosoorat.Name = "CB_MoveEzafatKosoorat";
            this.CB_MoveEzafatKosoorat.Size = new System.Drawing.Size(163, 23);
            this.CB_MoveEzafatKosoorat.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.CB_MoveEzafatKosoorat.TabIndex = 2;
            this.CB_MoveEzafatKosoorat.Text = "[جابجائی اضافات و کسورات]";
            // 
            // TXT_NumberAnbarGardani
            // 
            this.TXT_NumberAnbarGardani.Border.Class = "TextBoxBorder";
            this.TXT_NumberAnbarGardani.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXT_NumberAnbarGardani.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXT_NumberAnbarGardani.Location = new System.Drawing.Point(78, 27);
            this.TXT_NumberAnbarGardani.Name = "TXT_NumberAnbarGardani";
            this.TXT_NumberAnbarGardani.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXT_NumberAnbarGardani.Size = new System.Drawing.Size(153, 21);
            this.TXT_NumberAnbarGardani.TabIndex = 1;
            this.TXT_NumberAnbarGardani.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // LabelX1
            // 
            this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX1.Location = new System.Drawing.Point(237, 26);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(85, 23);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "[شماره ی برگه:]";
            // 
            // FRM_SelectNumberAnabrgardani
            // 
            this.AcceptButton = this.BTN_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 148);
            this.Controls.Add(this.PanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRM_SelectNumberAnabrgardani";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[دریافت شماره برگه انبار گردانی]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRM_SelectNumberAnabrgardani_FormClosed);
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
