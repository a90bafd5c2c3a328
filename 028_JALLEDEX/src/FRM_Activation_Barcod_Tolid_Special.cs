/*
 * Collects three 16-character activation codes in a fixed dialog and gives live feedback on each
 * one. Each text box's TextChanged handler makes its picture box visible. It shows the accept
 * image when the text is exactly 16 characters long and the stop image otherwise. Btn_Ok and
 * Btn_ecp carry DialogResult OK and Cancel and serve as the form's accept and cancel buttons.
 * Closing the form disposes it through a guarded Dispose.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.Entities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace JALLEDEX
{
    [DesignerGenerated]
    public class FRM_Activation_Barcod_Tolid_Special : CacheBaseForm
    {
        private Container components;
        internal Button Btn_Ok;
        internal Label Label1;
        internal Label Label2;
        internal TextBox Txt_Tolid;
        internal TextBox TxT_Barcode;
        internal Button Btn_ecp;
        internal Panel Panel1;
        internal Label Label3;
        internal PictureBox Pbox_tolid;
        internal PictureBox Pbox_barcode;
        internal Label Label4;
        internal PictureBox Pbox_Special;
        internal TextBox TXT_Special;
        internal Label Label5;
        /// <summary>
        /// Set on the first Dispose call so that later calls, such as the one from FormClosed,
        /// return at once.
        /// </summary>
        private bool _isDisposed;

        public FRM_Activation_Barcod_Tolid_Special(string contextGuid) : base(contextGuid) =>
            this.InitializeComponent();

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.Btn_Ok = new Button();
            this.Label1 = new Label();
            this.Label2 = new Label();
            this.Txt_Tolid = new TextBox();
            this.TxT_Barcode = new TextBox();
            this.Btn_ecp = new Button();
            this.Panel1 = new Panel();
            this.Pbox_Special = new PictureBox();
            this.TXT_Special = new TextBox();
            this.Label5 = new Label();
            this.Pbox_tolid = new PictureBox();
            this.Pbox_barcode = new PictureBox();
            this.Label3 = new Label();
            this.Label4 = new Label();
            this.Panel1.SuspendLayout();
            ((ISupportInitialize)this.Pbox_Special).BeginInit();
            ((ISupportInitialize)this.Pbox_tolid).BeginInit();
            ((ISupportInitialize)this.Pbox_barcode).BeginInit();
            this.SuspendLayout();
            this.Btn_Ok.DialogResult = DialogResult.OK;
            this.Btn_Ok.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.Btn_Ok.Image = (Image)Resources.Resources.accept1;
            this.Btn_Ok.ImageAlign = ContentAlignment.MiddleRight;
            this.Btn_Ok.Location = new Point(106, 197);
            this.Btn_Ok.Name = "Btn_Ok";
            this.Btn_Ok.Size = new Size(92, 40);
            this.Btn_Ok.TabIndex = 3;
            this.Btn_Ok.Text = "تائید";
            this.Btn_Ok.TextAlign = ContentAlignment.MiddleLeft;
            this.Btn_Ok.UseVisualStyleBackColor = true;
            this.Btn_Ok.Click += new EventHandler(this.Btn_Ok_Click);
            this.Label1.AutoSize = true;
            this.Label1.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.Label1.Location = new Point(293, 18);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = RightToLeft.Yes;
            this.Label1.Size = new Size(178, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "کد فعال  سازی زیر بسته ی بارکد:";
            this.Label2.AutoSize = true;
            this.Label2.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.Label2.Location = new Point(288, 52);
            this.Label2.Name = "Label2";
            this.Label2.RightToLeft = RightToLeft.Yes;
            this.Label2.Size = new Size(183, 13);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "کد فعال  سازی زیر بسته ی تولید : ";
            this.Txt_Tolid.Font = new Font("B Nazanin", 12f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.Txt_Tolid.Location = new Point(56, 43);
            this.Txt_Tolid.Name = "Txt_Tolid";
            this.Txt_Tolid.RightToLeft = RightToLeft.No;
            this.Txt_Tolid.Size = new Size(191, 33);
            this.Txt_Tolid.TabIndex = 2;
            this.Txt_Tolid.TextChanged += new EventHandler(this.Txt_Tolid_TextChanged);
            this.TxT_Barcode.Font = new Font("B Nazanin", 12f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.TxT_Barcode.Location = new Point(56, 9);
            this.TxT_Barcode.Name = "TxT_Barcode";
            this.TxT_Barcode.RightToLeft = RightToLeft.No;
            this.TxT_Barcode.Size = new Size(191, 33);
            this.TxT_Barcode.TabIndex = 1;
            this.TxT_Barcode.TextChanged += new EventHandler(this.TxT_Barcode_TextChanged);
            this.Btn_ecp.DialogResult = DialogResult.Cancel;
            this.Btn_ecp.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.Btn_ecp.Image = (Image)Resources.Resources._stop;
            this.Btn_ecp.ImageAlign = ContentAlignment.MiddleRight;
            this.Btn_ecp.Location = new Point(8, 197);
            this.Btn_ecp.Name = "Btn_ecp";
            this.Btn_ecp.Size = new Size(92, 40);
            this.Btn_ecp.TabIndex = 4;
            this.Btn_ecp.Text = "انصراف";
            this.Btn_ecp.TextAlign = ContentAlignment.MiddleLeft;
            this.Btn_ecp.UseVisualStyleBackColor = true;
            this.Btn_ecp.Click += new EventHandler(this.Btn_ecp_Click);
            this.Panel1.BorderStyle = BorderStyle.Fixed3D;
            this.Panel1.Controls.Add((Control)this.Pbox_Special);
            this.Panel1.Controls.Add((Control)this.TXT_Special);
            this.Panel1.Controls.Add((Control)this.Label5);
            this.Panel1.Controls.Add((Control)this.Pbox_tolid);
            this.Panel1.Controls.Add((Control)this.Pbox_barcode);
            this.Panel1.Controls.Add((Control)this.TxT_Barcode);
            this.Panel1.Controls.Add((Control)this.Txt_Tolid);
            this.Panel1.Controls.Add((Control)this.Label2);
            this.Panel1.Controls.Add((Control)this.Label1);
            this.Panel1.Location = new Point(8, 64);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(495, 127);
            this.Panel1.TabIndex = 6;
            this.Pbox_Special.Location = new Point(8, 79);
            this.Pbox_Special.Name = "Pbox_Special";
            this.Pbox_Special.Size = new Size(43, 32);
            this.Pbox_Special.TabIndex = 7;
            this.Pbox_Special.TabStop = false;
            this.TXT_Special.Font = new Font("B Nazanin", 12f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.TXT_Special.Location = new Point(56, 78);
            this.TXT_Special.Name = "TXT_Special";
            this.TXT_Special.RightToLeft = RightToLeft.No;
            this.TXT_Special.Size = new Size(191, 33);
            this.TXT_Special.TabIndex = 5;
            this.TXT_Special.TextChanged += new EventHandler(this.TXT_Special_TextChanged);
            this.Label5.AutoSize = true;
            this.Label5.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.Label5.Location = new Point(247, 87);
            this.Label5.Name = "Label5";
            this.Label5.RightToLeft = RightToLeft.Yes;
            this.Label5.Size = new Size(224, 13);
            this.Label5.TabIndex = 6;
            this.Label5.Text = "کد فعال  سازی زیر بسته ی امکانات ویژه : ";
            this.Pbox_tolid.Location = new Point(8, 44);
            this.Pbox_tolid.Name = "Pbox_tolid";
            this.Pbox_tolid.Size = new Size(43, 32);
            this.Pbox_tolid.TabIndex = 4;
            this.Pbox_tolid.TabStop = false;
            this.Pbox_barcode.Location = new Point(8, 9);
            this.Pbox_barcode.Name = "Pbox_barcode";
            this.Pbox_barcode.Size = new Size(43, 32);
            this.Pbox_barcode.TabIndex = 3;
            this.Pbox_barcode.TabStop = false;
            this.Label3.AutoSize = true;
            this.Label3.Font = new Font("B Titr", 11.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.Label3.ForeColor = Color.Red;
            this.Label3.Location = new Point(27, 9);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(403, 26);
            this.Label3.TabIndex = 7;
            this.Label3.Text = "در صورتی که کد فعال سازی زیر بسته های تولید، بارکد و امکانات ویژه را ";
            this.Label4.AutoSize = true;
            this.Label4.Font = new Font("B Titr", 11.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
            this.Label4.ForeColor = Color.Red;
            this.Label4.Location = new Point(106, 35);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(318, 26);
            this.Label4.TabIndex = 8;
            this.Label4.Text = "از طریق پیامک در یافت کرده اید در قسمت ذیل وارد کنید";
            this.AcceptButton = (IButtonControl)this.Btn_Ok;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = (IButtonControl)this.Btn_ecp;
            this.ClientSize = new Size(510, 241);
            this.Controls.Add((Control)this.Label4);
            this.Controls.Add((Control)this.Label3);
            this.Controls.Add((Control)this.Panel1);
            this.Controls.Add((Control)this.Btn_ecp);
            this.Controls.Add((Control)this.Btn_Ok);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRM_Activation_Barcod_Tolid_Special";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "فعال سازی زیر بسته های تولید و بارکد امکانات ویژه";
            this.FormClosed += new FormClosedEventHandler(this.FRM_Activation_Barcod_Tolid_Special_FormClosed);
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            ((ISupportInitialize)this.Pbox_Special).EndInit();
            ((ISupportInitialize)this.Pbox_tolid).EndInit();
            ((ISupportInitialize)this.Pbox_barcode).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void Btn_ecp_Click(object sender, EventArgs e) => this.Close();

        public void TxT_Barcode_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.Pbox_barcode.Visible = true;
                // True only when the length is 16: 16 characters shows accept1, while 15 or 17
                // shows _stop, and any exception here is swallowed.
                if (!(this.TxT_Barcode.Text.Length != 16))
                    this.Pbox_barcode.Image = (Image)Resources.Resources.accept1;
                else
                    this.Pbox_barcode.Image = (Image)Resources.Resources._stop;
            }
            catch
            {
            }
        }

        public void Txt_Tolid_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.Pbox_tolid.Visible = true;
                if (!(this.Txt_Tolid.Text.Length != 16))
                    this.Pbox_tolid.Image = (Image)Resources.Resources.accept1;
                else
                    this.Pbox_tolid.Image = (Image)Resources.Resources._stop;
            }
            catch
            {
            }
        }

        public void TXT_Special_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.Pbox_Special.Visible = true;
                if (!(this.TXT_Special.Text.Length != 16))
                    this.Pbox_Special.Image = (Image)Resources.Resources.accept1;
                else
                    this.Pbox_Special.Image = (Image)Resources.Resources._stop;
            }
            catch
            {
            }
        }

        public void Btn_Ok_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reports disposed as soon as the local flag is set, even before base.Dispose has run.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || this._isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before components and the base are disposed, so a repeated or
                // re-entrant call does nothing, and failures go to WebErrorLog.
                if (this._isDisposed)
                    return;
                this._isDisposed = true;
                this.components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");
            }
        }

        private void FRM_Activation_Barcod_Tolid_Special_FormClosed(object sender, FormClosedEventArgs e) => this.Dispose(true);
    }
}
