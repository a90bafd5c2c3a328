/*
 * Shows the assembly version and the lock serial for this form's context in a small fixed dialog.
 * The constructor fills both labels directly. loadDataAsync does the same work but posts the label
 * updates to the form's UI thread. Escape closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom.Froms.LkManage;
using FormCustom.Forms;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.Settings;

namespace TimeAttendanceUI.Forms.Other
{
    public class FrmSoftwareProp : LkUiFactory
    {
        private System.ComponentModel.IContainer components = null;
        private PanelEx panelEx1;
        private PanelEx panelEx2;
        private LabelX LBLVersionNO;
        private LabelX LBLSerilLK;
        private LabelX labelX2;
        private LabelX labelX1;

        private async Task loadDataAsync()
        {
            try
            {
                // Only the delegate is captured here. serial() itself runs later inside the posted
                // action.
                Func<string> serial = LkOperations.GetLkOperations(ContextGuid).LkSerial;

                // BeginInvoke queues the update on the thread that owns the form's handle, so the
                // labels are touched only there. Errors inside the posted action are logged by the
                // inner catch.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        LBLVersionNO.Text = VersionManagment.AssemblyVersion;
                        LBLSerilLK.Text = serial();
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public FrmSoftwareProp(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();

            LBLVersionNO.Text =
                 VersionManagment.AssemblyVersion;
            // LkSerial returns a Func<string>, which is invoked immediately and replaces the
            // "----------" placeholder.
            LBLSerilLK.Text = LkOperations.GetLkOperations(ContextGuid).LkSerial();
        }

        private void FRMSoftwareProp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            panelEx1 = new PanelEx();
            panelEx2 = new PanelEx();
            LBLVersionNO = new LabelX();
            LBLSerilLK = new LabelX();
            labelX2 = new LabelX();
            labelX1 = new LabelX();
            panelEx1.SuspendLayout();
            panelEx2.SuspendLayout();
            SuspendLayout();
            // 
            // panelEx1
            // 
            panelEx1.CanvasColor = SystemColors.Control;
            panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx1.Controls.Add(panelEx2);
            panelEx1.DisabledBackColor = Color.Empty;
            panelEx1.Dock = DockStyle.Fill;
            panelEx1.Location = new Point(0, 0);
            panelEx1.Name = "panelEx1";
            panelEx1.Size = new Size(368, 106);
            panelEx1.Style.Alignment = StringAlignment.Center;
            panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx1.Style.Border = eBorderType.SingleLine;
            panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx1.Style.GradientAngle = 90;
            panelEx1.TabIndex = 0;
            // 
            // panelEx2
            // 
            panelEx2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelEx2.CanvasColor = SystemColors.Control;
            panelEx2.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            panelEx2.Controls.Add(LBLVersionNO);
            panelEx2.Controls.Add(LBLSerilLK);
            panelEx2.Controls.Add(labelX2);
            panelEx2.Controls.Add(labelX1);
            panelEx2.DisabledBackColor = Color.Empty;
            panelEx2.Location = new Point(7, 12);
            panelEx2.Name = "panelEx2";
            panelEx2.Size = new Size(349, 82);
            panelEx2.Style.Alignment = StringAlignment.Center;
            panelEx2.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelEx2.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelEx2.Style.Border = eBorderType.SingleLine;
            panelEx2.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelEx2.Style.BorderWidth = 2;
            panelEx2.Style.CornerType = eCornerType.Rounded;
            panelEx2.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelEx2.Style.GradientAngle = 90;
            panelEx2.TabIndex = 0;
            // 
            // LBLVersionNO
            // 
            LBLVersionNO.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLVersionNO.BackgroundStyle.CornerType = eCornerType.Square;
            LBLVersionNO.ForeColor = Color.Black;
            LBLVersionNO.Location = new Point(57, 14);
            LBLVersionNO.Name = "LBLVersionNO";
            LBLVersionNO.Size = new Size(156, 23);
            LBLVersionNO.TabIndex = 8;
            LBLVersionNO.Text = "1.1.1";
            // 
            // LBLSerilLK
            // 
            LBLSerilLK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLSerilLK.BackgroundStyle.CornerType = eCornerType.Square;
            LBLSerilLK.ForeColor = Color.Black;
            LBLSerilLK.Location = new Point(57, 43);
            LBLSerilLK.Name = "LBLSerilLK";
            LBLSerilLK.Size = new Size(156, 23);
            LBLSerilLK.TabIndex = 5;
            LBLSerilLK.Text = "----------";
            // 
            // labelX2
            // 
            labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX2.BackgroundStyle.CornerType = eCornerType.Square;
            labelX2.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX2.ForeColor = Color.DarkRed;
            labelX2.Location = new Point(219, 43);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(107, 23);
            labelX2.TabIndex = 4;
            labelX2.Text = "[سریال قفل] :";
            labelX2.TextAlignment = StringAlignment.Far;
            // 
            // labelX1
            // 
            labelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX1.BackgroundStyle.CornerType = eCornerType.Square;
            labelX1.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            labelX1.ForeColor = Color.DarkRed;
            labelX1.Location = new Point(219, 14);
            labelX1.Name = "labelX1";
            labelX1.Size = new Size(121, 23);
            labelX1.TabIndex = 3;
            labelX1.Text = "[نسخه] (version) :";
            labelX1.TextAlignment = StringAlignment.Far;
            // 
            // FrmSoftwareProp
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(368, 106);
            Controls.Add(panelEx1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmSoftwareProp";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[مشخصات نرم افزار]";
            KeyDown += FRMSoftwareProp_KeyDown;
            panelEx1.ResumeLayout(false);
            panelEx2.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
