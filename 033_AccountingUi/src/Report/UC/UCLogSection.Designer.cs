using System;
using System.ComponentModel;
using System.Diagnostics;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCLogSection : System.Windows.Forms.UserControl
    {
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                var components = this.components;
                if (components is object)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        private System.ComponentModel.Container components;

        internal Report.UC.UCPanel UcPane1;
        internal System.Windows.Forms.Panel PanelLogSection;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.ComboBox CMBLogSection;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.PanelLogSection = new System.Windows.Forms.Panel();
            this.Label1 = new System.Windows.Forms.Label();
            this.CMBLogSection = new System.Windows.Forms.ComboBox();
            this.UcPane1 = new Report.UC.UCPanel();
            this.PanelLogSection.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelLogSection
            // 
            this.PanelLogSection.BackColor = System.Drawing.Color.Transparent;
            this.PanelLogSection.Controls.Add(this.Label1);
            this.PanelLogSection.Controls.Add(this.CMBLogSection);
            this.PanelLogSection.Location = new System.Drawing.Point(3, 35);
            this.PanelLogSection.Name = "PanelLogSection";
            this.PanelLogSection.Size = new System.Drawing.Size(507, 27);
            this.PanelLogSection.TabIndex = 1;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(433, 6);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(61, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "[نـام بخـش :]";
            // 
            // CMBLogSection
            // 
            this.CMBLogSection.DisplayMember = "id";
            this.CMBLogSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBLogSection.FormattingEnabled = true;
            this.CMBLogSection.Items.AddRange(new object[] {
            "فاکتور خرید",
            "فاکتور فروش",
            "فاکتور برگشت از خرید",
            "فاکتور برگشت از فروش",
            "سند دریافت",
            "سند پرداخت",
            "سند حسابداری",
            "چک دریافتنی",
            "اشخاص"});
            this.CMBLogSection.Location = new System.Drawing.Point(224, 3);
            this.CMBLogSection.Name = "CMBLogSection";
            this.CMBLogSection.Size = new System.Drawing.Size(203, 21);
            this.CMBLogSection.TabIndex = 0;
            this.CMBLogSection.ValueMember = "id";
            this.CMBLogSection.SelectedIndexChanged += new System.EventHandler(CMBUser_SelectedIndexChanged);
            // 
            // UcPane1
            // 
            this.UcPane1.ContextGuid = null;
            this.UcPane1.Expand = true;
            this.UcPane1.HeaderText = "[بخش لاگ گیری]";
            this.UcPane1.HeaderText2 = "[غیر فعال]";
            this.UcPane1.IsShowPic = true;
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(513, 62);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Resize += new System.EventHandler(UcPane1_Resize);
            // 
            // UCLogSection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelLogSection);
            this.Controls.Add(this.UcPane1);
            this.Name = "UCLogSection";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 64);
            this.PanelLogSection.ResumeLayout(false);
            this.PanelLogSection.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
