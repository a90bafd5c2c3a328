using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using EntityCache.Business.OrderDepot;
using PacketParser;
using PacketParser.Entities;
using ContentAlignment = System.Drawing.ContentAlignment;
namespace AccountingUi.factor.Abad
{
    public partial class FRMAbadDetail : AccountingBaseForm
    {
        private AbadDetBusiness _cls;
        private bool _isDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }
        private Container components;
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMAbadDetail));
            LBLX = new Label();
            TXTZ = new TextBox();
            TXTY = new TextBox();
            TXTX = new TextBox();
            LBLShapeType = new Label();
            CMBShapeType = new ComboBox();
            GroupBox1 = new GroupBox();
            LBLDescription = new Label();
            LBLCount = new Label();
            TXTDescription = new TextBox();
            TXTMasahat = new TextBox();
            TXTMohit = new TextBox();
            TXTCount = new TextBox();
            LBLMohit = new Label();
            LBLY = new Label();
            LBLMasahat = new Label();
            TXTGhotr = new TextBox();
            LBLH = new Label();
            BTNCancel = new Button();
            BTNOK = new Button();
            PanelEx1 = new PanelEx();
            GroupBox1.SuspendLayout();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // LBLX
            // 
            LBLX.BackColor = Color.Transparent;
            LBLX.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLX.Location = new Point(699, 95);
            LBLX.Margin = new Padding(4, 0, 4, 0);
            LBLX.Name = "LBLX";
            LBLX.Size = new Size(130, 35);
            LBLX.TabIndex = 2;
            LBLX.Text = "[طول :]";
            LBLX.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTZ
            // 
            TXTZ.Enabled = false;
            TXTZ.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTZ.Location = new Point(231, 92);
            TXTZ.Margin = new Padding(4, 5, 4, 5);
            TXTZ.Name = "TXTZ";
            TXTZ.Size = new Size(80, 35);
            TXTZ.TabIndex = 7;
            TXTZ.TextChanged += new EventHandler(TXTZ_TextChanged);
            TXTZ.GotFocus += new EventHandler(TXTZ_GotFocus);
            TXTZ.KeyDown += new KeyEventHandler(TXTZ_KeyDown);
            TXTZ.LostFocus += new EventHandler(TXTZ_LostFocus);
            // 
            // TXTY
            // 
            TXTY.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTY.Location = new Point(426, 91);
            TXTY.Margin = new Padding(4, 5, 4, 5);
            TXTY.Name = "TXTY";
            TXTY.Size = new Size(80, 35);
            TXTY.TabIndex = 5;
            TXTY.TextChanged += new EventHandler(TXTY_TextChanged);
            TXTY.GotFocus += new EventHandler(TXTY_GotFocus);
            TXTY.KeyDown += new KeyEventHandler(TXTY_KeyDown);
            TXTY.LostFocus += new EventHandler(TXTY_LostFocus);
            // 
            // TXTX
            // 
            TXTX.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTX.Location = new Point(608, 92);
            TXTX.Margin = new Padding(4, 5, 4, 5);
            TXTX.Name = "TXTX";
            TXTX.Size = new Size(80, 35);
            TXTX.TabIndex = 3;
            TXTX.TextChanged += new EventHandler(TXTX_TextChanged);
            TXTX.GotFocus += new EventHandler(TXTX_GotFocus);
            TXTX.KeyDown += new KeyEventHandler(TXTX_KeyDown);
            TXTX.LostFocus += new EventHandler(TXTX_LostFocus);
            // 
            // LBLShapeType
            // 
            LBLShapeType.BackColor = Color.Transparent;
            LBLShapeType.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLShapeType.Location = new Point(699, 34);
            LBLShapeType.Margin = new Padding(4, 0, 4, 0);
            LBLShapeType.Name = "LBLShapeType";
            LBLShapeType.Size = new Size(130, 35);
            LBLShapeType.TabIndex = 0;
            LBLShapeType.Text = "[v]";
            LBLShapeType.TextAlign = ContentAlignment.MiddleRight;
            // 
            // CMBShapeType
            // 
            CMBShapeType.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBShapeType.Font = new Font("Arial Narrow", 12f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            CMBShapeType.FormattingEnabled = true;
            CMBShapeType.Items.AddRange(new object[] { "مستطیل", "دایره", "مکعب مستطیل" });
            CMBShapeType.Location = new Point(426, 29);
            CMBShapeType.Margin = new Padding(4, 5, 4, 5);
            CMBShapeType.Name = "CMBShapeType";
            CMBShapeType.Size = new Size(262, 37);
            CMBShapeType.TabIndex = 1;
            CMBShapeType.SelectedIndexChanged += new EventHandler(CMBShapeType_SelectedIndexChanged);
            CMBShapeType.KeyDown += new KeyEventHandler(CMBShapeType_KeyDown);
            // 
            // GroupBox1
            // 
            GroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            GroupBox1.BackColor = Color.Transparent;
            GroupBox1.Controls.Add(LBLDescription);
            GroupBox1.Controls.Add(LBLCount);
            GroupBox1.Controls.Add(TXTDescription);
            GroupBox1.Controls.Add(TXTMasahat);
            GroupBox1.Controls.Add(TXTMohit);
            GroupBox1.Controls.Add(TXTCount);
            GroupBox1.Controls.Add(LBLX);
            GroupBox1.Controls.Add(CMBShapeType);
            GroupBox1.Controls.Add(TXTZ);
            GroupBox1.Controls.Add(LBLShapeType);
            GroupBox1.Controls.Add(TXTY);
            GroupBox1.Controls.Add(TXTX);
            GroupBox1.Controls.Add(LBLMohit);
            GroupBox1.Controls.Add(LBLY);
            GroupBox1.Controls.Add(LBLMasahat);
            GroupBox1.Controls.Add(TXTGhotr);
            GroupBox1.Controls.Add(LBLH);
            GroupBox1.Location = new Point(18, 18);
            GroupBox1.Margin = new Padding(4, 5, 4, 5);
            GroupBox1.Name = "GroupBox1";
            GroupBox1.Padding = new Padding(4, 5, 4, 5);
            GroupBox1.Size = new Size(819, 278);
            GroupBox1.TabIndex = 0;
            GroupBox1.TabStop = false;
            // 
            // LBLDescription
            // 
            LBLDescription.BackColor = Color.Transparent;
            LBLDescription.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLDescription.Location = new Point(699, 222);
            LBLDescription.Margin = new Padding(4, 0, 4, 0);
            LBLDescription.Name = "LBLDescription";
            LBLDescription.Size = new Size(130, 35);
            LBLDescription.TabIndex = 14;
            LBLDescription.Text = "[v]";
            LBLDescription.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLCount
            // 
            LBLCount.BackColor = Color.Transparent;
            LBLCount.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLCount.Location = new Point(699, 158);
            LBLCount.Margin = new Padding(4, 0, 4, 0);
            LBLCount.Name = "LBLCount";
            LBLCount.Size = new Size(130, 35);
            LBLCount.TabIndex = 8;
            LBLCount.Text = "[تعداد :]";
            LBLCount.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTDescription
            // 
            TXTDescription.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTDescription.Location = new Point(9, 218);
            TXTDescription.Margin = new Padding(4, 5, 4, 5);
            TXTDescription.Name = "TXTDescription";
            TXTDescription.ReadOnly = true;
            TXTDescription.Size = new Size(679, 35);
            TXTDescription.TabIndex = 15;
            TXTDescription.TabStop = false;
            TXTDescription.KeyDown += new KeyEventHandler(TXTDescription_KeyDown);
            // 
            // TXTMasahat
            // 
            TXTMasahat.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTMasahat.Location = new Point(231, 154);
            TXTMasahat.Margin = new Padding(4, 5, 4, 5);
            TXTMasahat.Name = "TXTMasahat";
            TXTMasahat.ReadOnly = true;
            TXTMasahat.Size = new Size(80, 35);
            TXTMasahat.TabIndex = 13;
            TXTMasahat.TabStop = false;
            TXTMasahat.KeyDown += new KeyEventHandler(TXTMasahat_KeyDown);
            // 
            // TXTMohit
            // 
            TXTMohit.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTMohit.Location = new Point(426, 154);
            TXTMohit.Margin = new Padding(4, 5, 4, 5);
            TXTMohit.Name = "TXTMohit";
            TXTMohit.ReadOnly = true;
            TXTMohit.Size = new Size(80, 35);
            TXTMohit.TabIndex = 11;
            TXTMohit.TabStop = false;
            TXTMohit.KeyDown += new KeyEventHandler(TXTMohit_KeyDown);
            // 
            // TXTCount
            // 
            TXTCount.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTCount.Location = new Point(608, 155);
            TXTCount.Margin = new Padding(4, 5, 4, 5);
            TXTCount.Name = "TXTCount";
            TXTCount.Size = new Size(80, 35);
            TXTCount.TabIndex = 9;
            TXTCount.Text = "1";
            TXTCount.TextChanged += new EventHandler(TXTCount_TextChanged);
            TXTCount.GotFocus += new EventHandler(TXTCount_GotFocus);
            TXTCount.KeyDown += new KeyEventHandler(TXTCount_KeyDown);
            TXTCount.LostFocus += new EventHandler(TXTCount_LostFocus);
            // 
            // LBLMohit
            // 
            LBLMohit.BackColor = Color.Transparent;
            LBLMohit.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLMohit.Location = new Point(518, 157);
            LBLMohit.Margin = new Padding(4, 0, 4, 0);
            LBLMohit.Name = "LBLMohit";
            LBLMohit.Size = new Size(130, 35);
            LBLMohit.TabIndex = 10;
            LBLMohit.Text = "[محیط :]";
            LBLMohit.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLY
            // 
            LBLY.BackColor = Color.Transparent;
            LBLY.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLY.Location = new Point(518, 95);
            LBLY.Margin = new Padding(4, 0, 4, 0);
            LBLY.Name = "LBLY";
            LBLY.Size = new Size(130, 35);
            LBLY.TabIndex = 4;
            LBLY.Text = "[عرض :]";
            LBLY.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLMasahat
            // 
            LBLMasahat.BackColor = Color.Transparent;
            LBLMasahat.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLMasahat.Location = new Point(322, 157);
            LBLMasahat.Margin = new Padding(4, 0, 4, 0);
            LBLMasahat.Name = "LBLMasahat";
            LBLMasahat.Size = new Size(130, 35);
            LBLMasahat.TabIndex = 12;
            LBLMasahat.Text = "[محیط :]";
            LBLMasahat.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTGhotr
            // 
            TXTGhotr.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, Conversions.ToByte("178"));
            TXTGhotr.Location = new Point(426, 91);
            TXTGhotr.Margin = new Padding(4, 5, 4, 5);
            TXTGhotr.Name = "TXTGhotr";
            TXTGhotr.Size = new Size(80, 35);
            TXTGhotr.TabIndex = 31;
            TXTGhotr.TextChanged += new EventHandler(TXTGhotr_TextChanged);
            TXTGhotr.GotFocus += new EventHandler(TXTGhotr_GotFocus);
            TXTGhotr.KeyDown += new KeyEventHandler(TXTGhotr_KeyDown);
            TXTGhotr.LostFocus += new EventHandler(TXTGhotr_LostFocus);
            // 
            // LBLH
            // 
            LBLH.BackColor = Color.Transparent;
            LBLH.Enabled = false;
            LBLH.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("0"));
            LBLH.Location = new Point(322, 95);
            LBLH.Margin = new Padding(4, 0, 4, 0);
            LBLH.Name = "LBLH";
            LBLH.Size = new Size(130, 35);
            LBLH.TabIndex = 6;
            LBLH.Text = "[ارتفاع :]";
            LBLH.TextAlign = ContentAlignment.MiddleRight;
            // 
            // BTNCancel
            // 
            BTNCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTNCancel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("178"));
            BTNCancel.Image = (Image)resources.GetObject("BTNCancel.Image");
            BTNCancel.ImageAlign = ContentAlignment.MiddleRight;
            BTNCancel.ImeMode = ImeMode.NoControl;
            BTNCancel.Location = new Point(18, 306);
            BTNCancel.Margin = new Padding(4, 5, 4, 5);
            BTNCancel.Name = "BTNCancel";
            BTNCancel.Size = new Size(130, 60);
            BTNCancel.TabIndex = 2;
            BTNCancel.TabStop = false;
            BTNCancel.Text = "[انصراف]";
            BTNCancel.TextAlign = ContentAlignment.MiddleLeft;
            BTNCancel.UseVisualStyleBackColor = true;
            BTNCancel.Click += new EventHandler(BTNCancel_Click);
            // 
            // BTNOK
            // 
            BTNOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BTNOK.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, Conversions.ToByte("178"));
            BTNOK.Image = (Image)resources.GetObject("BTNOK.Image");
            BTNOK.ImageAlign = ContentAlignment.MiddleRight;
            BTNOK.ImeMode = ImeMode.NoControl;
            BTNOK.Location = new Point(158, 306);
            BTNOK.Margin = new Padding(4, 5, 4, 5);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new Size(130, 60);
            BTNOK.TabIndex = 1;
            BTNOK.TabStop = false;
            BTNOK.Text = "[تایید]";
            BTNOK.TextAlign = ContentAlignment.MiddleLeft;
            BTNOK.UseVisualStyleBackColor = true;
            BTNOK.Click += new EventHandler(BTNOK_Click);
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNCancel);
            PanelEx1.Controls.Add(BTNOK);
            PanelEx1.Controls.Add(GroupBox1);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Margin = new Padding(4, 5, 4, 5);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(855, 385);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 3;
            // 
            // FRMAbadDetail
            // 
            AutoScaleDimensions = new SizeF(9f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(855, 385);
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMAbadDetail";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[تعریف ابعاد ]";
            FormClosed += new FormClosedEventHandler(FRMAbadDetail_FormClosed);
            Load += new EventHandler(FRMAbadDetail_Load);
            KeyDown += new KeyEventHandler(FRMAbadDetail_KeyDown);
            GroupBox1.ResumeLayout(false);
            GroupBox1.PerformLayout();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
        internal Label LBLX;
        internal TextBox TXTZ;
        internal TextBox TXTY;
        internal TextBox TXTX;
        internal Label LBLShapeType;
        internal ComboBox CMBShapeType;
        internal GroupBox GroupBox1;
        internal Label LBLDescription;
        internal Label LBLCount;
        internal TextBox TXTDescription;
        internal TextBox TXTMasahat;
        internal TextBox TXTMohit;
        internal TextBox TXTCount;
        internal Label LBLMohit;
        internal Label LBLY;
        internal Label LBLMasahat;
        internal TextBox TXTGhotr;
        internal Label LBLH;
        internal Button BTNCancel;
        internal Button BTNOK;
        internal PanelEx PanelEx1;
    }
}
