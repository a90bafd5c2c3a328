using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Products.AnbarGardani
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRM_SelectNumberAnabrgardani
    {
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed == true) return;
                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private System.ComponentModel.Container components;

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelEx1 = new PanelEx();
            BTNCancel = new ButtonX();
            BTNCancel.Click += new EventHandler(BTN_Cancel_Click);
            BTN_Ok = new ButtonX();
            BTN_Ok.Click += new EventHandler(BTN_Ok_Click);
            CB_MoveEzafatKosoorat = new CheckBoxX();
            TXT_NumberAnbarGardani = new TextBoxX();
            LabelX1 = new Label();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNCancel);
            PanelEx1.Controls.Add(BTN_Ok);
            PanelEx1.Controls.Add(CB_MoveEzafatKosoorat);
            PanelEx1.Controls.Add(TXT_NumberAnbarGardani);
            PanelEx1.Controls.Add(LabelX1);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Location = new System.Drawing.Point(0, 1);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(336, 148);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            // 
            // BTNCancel
            // 
            BTNCancel.AccessibleRole = AccessibleRole.PushButton;
            BTNCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTNCancel.DialogResult = DialogResult.Cancel;
            BTNCancel.Image = Properties.Resources.delete1;
            BTNCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BTNCancel.Location = new System.Drawing.Point(12, 98);
            BTNCancel.Margin = new Padding(3, 4, 3, 4);
            BTNCancel.Name = "BTNCancel";
            BTNCancel.Size = new System.Drawing.Size(74, 36);
            BTNCancel.TabIndex = 5;
            BTNCancel.TabStop = false;
            BTNCancel.Text = "[انصراف]";
            // 
            // BTN_Ok
            // 
            BTN_Ok.AccessibleRole = AccessibleRole.PushButton;
            BTN_Ok.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            BTN_Ok.Font = new System.Drawing.Font("B Titr", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            BTN_Ok.Image = Properties.Resources.accept;
            BTN_Ok.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BTN_Ok.Location = new System.Drawing.Point(92, 98);
            BTN_Ok.Name = "BTN_Ok";
            BTN_Ok.Size = new System.Drawing.Size(74, 36);
            BTN_Ok.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BTN_Ok.TabIndex = 4;
            BTN_Ok.Text = "[تائید]";
            // 
            // CB_MoveEzafatKosoorat
            // 
            CB_MoveEzafatKosoorat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            CB_MoveEzafatKosoorat.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            CB_MoveEzafatKosoorat.Location = new System.Drawing.Point(159, 66);
            CB_MoveEzafatKosoorat.Name = "CB_MoveEzafatKosoorat";
            CB_MoveEzafatKosoorat.Size = new System.Drawing.Size(163, 23);
            CB_MoveEzafatKosoorat.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            CB_MoveEzafatKosoorat.TabIndex = 2;
            CB_MoveEzafatKosoorat.Text = "[جابجائی اضافات و کسورات]";
            // 
            // TXT_NumberAnbarGardani
            // 
            TXT_NumberAnbarGardani.Border.Class = "TextBoxBorder";
            TXT_NumberAnbarGardani.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXT_NumberAnbarGardani.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            TXT_NumberAnbarGardani.Location = new System.Drawing.Point(78, 27);
            TXT_NumberAnbarGardani.Name = "TXT_NumberAnbarGardani";
            TXT_NumberAnbarGardani.RightToLeft = RightToLeft.No;
            TXT_NumberAnbarGardani.Size = new System.Drawing.Size(153, 21);
            TXT_NumberAnbarGardani.TabIndex = 1;
            TXT_NumberAnbarGardani.TextAlign = HorizontalAlignment.Right;
            // 
            // LabelX1
            // 
            LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            LabelX1.Location = new System.Drawing.Point(237, 26);
            LabelX1.Name = "LabelX1";
            LabelX1.Size = new System.Drawing.Size(85, 23);
            LabelX1.TabIndex = 0;
            LabelX1.Text = "[شماره ی برگه:]";
            // 
            // FRM_SelectNumberAnabrgardani
            // 
            AcceptButton = BTN_Ok;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(334, 148);
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRM_SelectNumberAnabrgardani";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[دریافت شماره برگه انبار گردانی]";
            FormClosed += new FormClosedEventHandler(FRM_SelectNumberAnabrgardani_FormClosed);
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }

        internal PanelEx PanelEx1;
        internal Label LabelX1;
        internal TextBoxX TXT_NumberAnbarGardani;
        internal ButtonX BTNCancel;
        internal ButtonX BTN_Ok;
        internal CheckBoxX CB_MoveEzafatKosoorat;
    }
}
