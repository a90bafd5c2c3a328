using System.Windows.Forms;
using FormCustom;

namespace AccountingUi.factor
{
    /// <summary>
    /// فرم ورود شماره حواله
    /// </summary>
    public partial class FRMBankNumber : AccountingBaseForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Label1 = new Label();
            TXTNumber = new TextBox();
            BTNCancel = new Button();
            BTNOK = new Button();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(13, 6);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(485, 22);
            Label1.TabIndex = 0;
            Label1.Text = "[لطفا شماره حواله موردنظر را وارد کرده و Enter را فشار دهید :]";
            // 
            // TXTNumber
            // 
            TXTNumber.Location = new System.Drawing.Point(12, 33);
            TXTNumber.Name = "TXTNumber";
            TXTNumber.Size = new System.Drawing.Size(318, 29);
            TXTNumber.TabIndex = 1;
            TXTNumber.Enter += new System.EventHandler(TXTNumber_Enter);
            TXTNumber.KeyDown += new KeyEventHandler(TXTNumber_KeyDown);
            TXTNumber.Leave += new System.EventHandler(TXTNumber_Leave);
            // 
            // BTNCancel
            // 
            BTNCancel.DialogResult = DialogResult.Cancel;
            BTNCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            BTNCancel.Location = new System.Drawing.Point(12, 62);
            BTNCancel.Margin = new Padding(3, 4, 3, 4);
            BTNCancel.Name = "BTNCancel";
            BTNCancel.Size = new System.Drawing.Size(94, 33);
            BTNCancel.TabIndex = 3;
            BTNCancel.TabStop = false;
            BTNCancel.Text = "[لغو   (ESC)]";
            BTNCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            BTNCancel.UseVisualStyleBackColor = true;
            BTNCancel.Click += new System.EventHandler(BTNCancel_Click);
            // 
            // BTNOK
            // 
            BTNOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            BTNOK.Location = new System.Drawing.Point(112, 62);
            BTNOK.Margin = new Padding(3, 4, 3, 4);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new System.Drawing.Size(94, 33);
            BTNOK.TabIndex = 2;
            BTNOK.TabStop = false;
            BTNOK.Text = "[ثبت   (F5)]";
            BTNOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            BTNOK.UseVisualStyleBackColor = true;
            BTNOK.Click += new System.EventHandler(BTNOK_Click);
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNCancel);
            PanelEx1.Controls.Add(BTNOK);
            PanelEx1.Controls.Add(Label1);
            PanelEx1.Controls.Add(TXTNumber);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new System.Drawing.Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(342, 105);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 4;
            // 
            // FRMBankNumber
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(342, 105);
            Controls.Add(PanelEx1);
            Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMBankNumber";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[ورود شماره حواله]";
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(FRMBankNumber_FormClosed);
            KeyDown += new KeyEventHandler(FRMBankNumber_KeyDown);
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        #region Controls

        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.TextBox TXTNumber;
        internal System.Windows.Forms.Button BTNCancel;
        internal System.Windows.Forms.Button BTNOK;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        #endregion
    }
}
