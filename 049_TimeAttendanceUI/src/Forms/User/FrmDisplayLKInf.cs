/*
 * Shows a full-screen, borderless form that displays a lock serial number and a software serial in
 * two large labels, next to fixed caption labels set up in InitializeComponent. The constructor
 * fetches both values once. LkStr and SoftwareStr then read them back from the labels.
 */
using System.ComponentModel;
using static WeltaTix.TextResourceManagement;
using PacketParser.BusinessLayer;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.User
{
    public class FrmDisplayLKInf : FormCustom.Cache.CacheBaseForm
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX lblLkKey;
        private DevComponents.DotNetBar.LabelX lblLkSoftware;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX3;


        #endregion

        #region Constructor
        public FrmDisplayLKInf(string contextGuid)
            : base(contextGuid, false)
        {
            // Must come first, because the labels are created here and setting their Text before
            // this would throw.
            InitializeComponent();

            // Replaces the designer placeholder text with the serial, converted to a string.
            lblLkKey.Text = JALLEDEX.LK.GetSerialNumber(MainFormOwner.owner, PacketParser.Entities.Package.Hozoor).ToString();
            var returnedSaveFuncInfoWithValue = JALLEDEX.SoftwareSerialManager.GetSoftwareSerial_Hozor(JALLEDEX.SoftwareSerialManager.VersionHozor);
            if (returnedSaveFuncInfoWithValue.HasError == true)
            {
                // Reports the failure through the shared utility, but the constructor still
                // continues.
                Utility.Show(returnedSaveFuncInfoWithValue, contextGuid);
            }

            // Runs even when an error was reported, so the label shows whatever value the result
            // carries.
            lblLkSoftware.Text = returnedSaveFuncInfoWithValue.value;

        }
        #endregion

        #region Props

        /// <summary>
        /// Returns the label's current text rather than a separate copy, so any later change to the
        /// label shows here.
        /// </summary>
        public string LkStr
        {
            get
            {
                return lblLkKey.Text;
            }
        }

        public string SoftwareStr
        {
            get
            {
                return lblLkSoftware.Text;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base form always releases its own
            // resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblLkKey = new DevComponents.DotNetBar.LabelX();
            lblLkSoftware = new DevComponents.DotNetBar.LabelX();
            labelX1 = new DevComponents.DotNetBar.LabelX();
            labelX2 = new DevComponents.DotNetBar.LabelX();
            labelX3 = new DevComponents.DotNetBar.LabelX();
            SuspendLayout();
            // lblLkKey
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblLkKey.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            lblLkKey.ForeColor = System.Drawing.SystemColors.HotTrack;
            lblLkKey.Location = new System.Drawing.Point(12, 12);
            lblLkKey.Name = "lblLkKey";
            lblLkKey.Size = new System.Drawing.Size(308, 66);
            lblLkKey.TabIndex = 0;
            lblLkKey.Text = "سریال قفل نرم افزار";
            // lblLkSoftware
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            lblLkSoftware.Font = new System.Drawing.Font("Tahoma", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            lblLkSoftware.ForeColor = System.Drawing.Color.Red;
            lblLkSoftware.Location = new System.Drawing.Point(12, 84);
            lblLkSoftware.Name = "lblLkSoftware";
            lblLkSoftware.Size = new System.Drawing.Size(308, 63);
            lblLkSoftware.TabIndex = 0;
            lblLkSoftware.Text = "سریال قفل نرم افزار";
            // labelX1
            labelX1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX1.Font = new System.Drawing.Font("B Titr", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            labelX1.ForeColor = System.Drawing.SystemColors.HotTrack;
            labelX1.Location = new System.Drawing.Point(732, 12);
            labelX1.Name = "labelX1";
            labelX1.Size = new System.Drawing.Size(308, 66);
            labelX1.TabIndex = 0;
            labelX1.Text = TextResource.CompanyName;
            labelX1.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX2
            labelX2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            labelX2.BackgroundStyle.Class = "";
            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.Font = new System.Drawing.Font("B Titr", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            labelX2.ForeColor = System.Drawing.SystemColors.HotTrack;
            labelX2.Location = new System.Drawing.Point(562, 84);
            labelX2.Name = "labelX2";
            labelX2.Size = new System.Drawing.Size(478, 66);
            labelX2.TabIndex = 0;
            labelX2.Text = "شماره تماس : 9 - 05100000000";
            labelX2.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX3
            labelX3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            labelX3.BackgroundStyle.Class = "";
            labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX3.Font = new System.Drawing.Font("B Titr", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            labelX3.ForeColor = System.Drawing.SystemColors.HotTrack;
            labelX3.Location = new System.Drawing.Point(562, 156);
            labelX3.Name = "labelX3";
            labelX3.Size = new System.Drawing.Size(478, 66);
            labelX3.TabIndex = 0;
            labelX3.Text = "نرم افزار حضور و غیاب - حقوق و دستمزد";
            labelX3.TextAlignment = System.Drawing.StringAlignment.Center;
            // FrmDisplayLKInf
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1052, 516);
            Controls.Add(lblLkSoftware);
            Controls.Add(labelX3);
            Controls.Add(labelX2);
            Controls.Add(labelX1);
            Controls.Add(lblLkKey);
            Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "FrmDisplayLKInf";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "FrmDisplayLKInf";
            TransparencyKey = System.Drawing.SystemColors.Control;
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            ResumeLayout(false);
        }

        #endregion
    }
}
