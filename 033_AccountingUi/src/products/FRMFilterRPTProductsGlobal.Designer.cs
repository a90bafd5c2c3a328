using DevComponents.DotNetBar;
using global::AccountingDal.Access.Interfaces;


namespace AccountingUi.products
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public class FRMFilterRPTProductsGlobal : global::FormCustom.AccountingBaseForm
    {
        private global::PacketParser.Entities.RPTProductsReportType _type;

        private bool _isDisposed;

        private global::System.ComponentModel.Container components;

        public IMenuAccess Access { get; private set; }

        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        private void Redraw()
        {
            try
            {
                int y = 6;
                if (UcDate1.Visible)
                {
                    UcDate1.Top = y;
                    y += UcDate1.Height + 6;
                }

                BTNGozaresh.Top = y;
                y += BTNGozaresh.Height;

                y += 40;
                Height = y;
                AutoScroll = true;
                Top = (int)(global::System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2.0 - y / 2.0);
                Refresh();
            }
            catch (global::System.Exception ex)
            {
                global::Serilog.Log.Error(ex, "");
            }
        }

        private void SetFormTitle()
        {
            try
            {
                switch (_type)
                {
                    case global::PacketParser.Entities.RPTProductsReportType.raporSoodZiancala:
                        {
                            Text = global::PacketParser.Utilities.GetTranslate("گزارش سود یا زیان کالاها");
                            break;
                        }
                }
            }
            catch (global::System.Exception ex)
            {
                global::Serilog.Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (global::System.Exception ex)
            {
                global::Serilog.Log.Error(ex, "");
            }
        }

        public FRMFilterRPTProductsGlobal(string contextGuid, global::PacketParser.Entities.RPTProductsReportType Type, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                UcDate1.ContextGuid = contextGuid;
                _type = Type;
                SetFormTitle();
            }
            catch (global::System.Exception ex)
            {
                global::Serilog.Log.Error(ex, "");
            }
        }


        private void BTNGozaresh_Click(object sender, global::System.EventArgs e)
        {
            try
            {
                using (var frm = new FRMRPTProductsGlobal(ContextGuid, UcDate1.Date1, UcDate1.Date2, _type, Access))
                {
                    global::FormCustom.Utilities.CheckVisibility(this);
                    frm.ShowDialog(this);
                }
            }
            catch (global::System.Exception ex)
            {
                global::Serilog.Log.Error(ex, "");
            }
        }

        private void UcDate1_Resize(object sender, global::System.EventArgs e)
        {
            Redraw();
        }

        private void UcDate1_VisibleChanged(object sender, global::System.EventArgs e)
        {
            Redraw();
        }

        private void FRMFilterTarazeHesab_KeyDown(object sender, global::System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode >= global::System.Windows.Forms.Keys.F1 & e.KeyCode <= global::System.Windows.Forms.Keys.F12)
                {
                    if (e.KeyCode == global::System.Windows.Forms.Keys.F10)
                        e.Handled = true;
                    Redraw();
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == global::System.Windows.Forms.Keys.Escape)
                {
                    DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
                    Close();
                }
            }
            catch (global::System.Exception ex)
            {
                global::Serilog.Log.Error(ex, "");
            }
        }

        private void FRMFilterTarazeHesab_Load(object sender, global::System.EventArgs e)
        {
            Redraw();
        }

        private void FRMFilterRPTProductsGlobal_FormClosed(object sender, global::System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose(true);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.BTNGozaresh = new global::DevComponents.DotNetBar.ButtonX();
            this.RadioButton1 = new global::System.Windows.Forms.RadioButton();
            this.RadioButton3 = new global::System.Windows.Forms.RadioButton();
            this.RB6 = new global::System.Windows.Forms.RadioButton();
            this.RB3 = new global::System.Windows.Forms.RadioButton();
            this.UcDate1 = new global::AccountingUi.Report.UC.UCDate();
            this.PanelEx1 = new global::DevComponents.DotNetBar.PanelEx();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNGozaresh
            // 
            this.BTNGozaresh.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNGozaresh.Location = new global::System.Drawing.Point(12, 233);
            this.BTNGozaresh.Name = "BTNGozaresh";
            this.BTNGozaresh.Size = new global::System.Drawing.Size(594, 37);
            this.BTNGozaresh.TabIndex = 4;
            this.BTNGozaresh.Text = "[تهیه گزارش]";
            this.BTNGozaresh.Click += new global::System.EventHandler(this.BTNGozaresh_Click);
            // 
            // RadioButton1
            // 
            this.RadioButton1.BackColor = global::System.Drawing.Color.Transparent;
            this.RadioButton1.Checked = true;
            this.RadioButton1.Location = new global::System.Drawing.Point(383, 19);
            this.RadioButton1.Name = "RadioButton1";
            this.RadioButton1.Size = new global::System.Drawing.Size(119, 24);
            this.RadioButton1.TabIndex = 0;
            this.RadioButton1.TabStop = true;
            this.RadioButton1.Text = "دو ستونه";
            this.RadioButton1.UseVisualStyleBackColor = false;
            // 
            // RadioButton3
            // 
            this.RadioButton3.BackColor = global::System.Drawing.Color.Transparent;
            this.RadioButton3.Location = new global::System.Drawing.Point(135, 19);
            this.RadioButton3.Name = "RadioButton3";
            this.RadioButton3.Size = new global::System.Drawing.Size(94, 24);
            this.RadioButton3.TabIndex = 0;
            this.RadioButton3.Text = "شش ستونه";
            this.RadioButton3.UseVisualStyleBackColor = false;
            // 
            // RB6
            // 
            this.RB6.BackColor = global::System.Drawing.Color.Transparent;
            this.RB6.Location = new global::System.Drawing.Point(135, 19);
            this.RB6.Name = "RB6";
            this.RB6.Size = new global::System.Drawing.Size(94, 24);
            this.RB6.TabIndex = 0;
            this.RB6.Text = "شش ستونه";
            this.RB6.UseVisualStyleBackColor = false;
            // 
            // RB3
            // 
            this.RB3.BackColor = global::System.Drawing.Color.Transparent;
            this.RB3.Checked = true;
            this.RB3.Location = new global::System.Drawing.Point(313, 19);
            this.RB3.Name = "RB3";
            this.RB3.Size = new global::System.Drawing.Size(119, 24);
            this.RB3.TabIndex = 1;
            this.RB3.TabStop = true;
            this.RB3.Text = "سه ستونه";
            this.RB3.UseVisualStyleBackColor = false;
            // 
            // UcDate1
            // 
            this.UcDate1.AllowCollapse = true;
            this.UcDate1.ContextGuid = null;
            this.UcDate1.Date1 = new global::System.DateTime(2024, 2, 15, 0, 0, 0, 0);
            this.UcDate1.Date2 = new global::System.DateTime(2024, 2, 15, 23, 59, 59, 0);
            this.UcDate1.Enable = true;
            this.UcDate1.EnableDate = true;
            this.UcDate1.EnableLast30 = true;
            this.UcDate1.Location = new global::System.Drawing.Point(12, 12);
            this.UcDate1.Name = "UcDate1";
            this.UcDate1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.UcDate1.SanadType = global::PacketParser.Entities.Enum.SanadType.SanadGhatee;
            this.UcDate1.SelectionType = global::PacketParser.Entities.GardeshHesab.gardeshHesabAkharinMah;
            this.UcDate1.Size = new global::System.Drawing.Size(598, 181);
            this.UcDate1.TabIndex = 2;
            this.UcDate1.VisibleChanged += new global::System.EventHandler(this.UcDate1_VisibleChanged);
            this.UcDate1.Resize += new global::System.EventHandler(this.UcDate1_Resize);
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = global::System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BTNGozaresh);
            this.PanelEx1.Controls.Add(this.UcDate1);
            this.PanelEx1.DisabledBackColor = global::System.Drawing.Color.Empty;
            this.PanelEx1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((global::System.Byte)(178)));
            this.PanelEx1.Location = new global::System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new global::System.Drawing.Size(618, 282);
            this.PanelEx1.Style.Alignment = global::System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.BorderWidth = 5;
            this.PanelEx1.Style.CornerDiameter = 10;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 9;
            // 
            // FRMFilterRPTProductsGlobal
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(618, 282);
            this.Controls.Add(this.PanelEx1);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMFilterRPTProductsGlobal";
            this.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[تراز حسابها]";
            this.FormClosed += new global::System.Windows.Forms.FormClosedEventHandler(this.FRMFilterRPTProductsGlobal_FormClosed);
            this.Load += new global::System.EventHandler(this.FRMFilterTarazeHesab_Load);
            this.KeyDown += new global::System.Windows.Forms.KeyEventHandler(this.FRMFilterTarazeHesab_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal Report.UC.UCDate UcDate1;
        internal ButtonX BTNGozaresh;
        internal global::System.Windows.Forms.RadioButton RadioButton1;
        internal global::System.Windows.Forms.RadioButton RadioButton3;
        internal global::System.Windows.Forms.RadioButton RB6;
        internal global::System.Windows.Forms.RadioButton RB3;
        internal PanelEx PanelEx1;
    }
}
