using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCCustGroup : System.Windows.Forms.UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PanelDescriptionMai = new System.Windows.Forms.Panel();
            LBLCount = new System.Windows.Forms.Label();
            CMBGroup = new System.Windows.Forms.ComboBox();
            CoustomersgroupBindingSource = new System.Windows.Forms.BindingSource(components);
            Label1 = new System.Windows.Forms.Label();
            UCCustGroup1 = new UCPanel();
            PanelDescriptionMai.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)CoustomersgroupBindingSource).BeginInit();
            SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            PanelDescriptionMai.BackColor = System.Drawing.Color.Transparent;
            PanelDescriptionMai.Controls.Add(LBLCount);
            PanelDescriptionMai.Controls.Add(CMBGroup);
            PanelDescriptionMai.Controls.Add(Label1);
            PanelDescriptionMai.Location = new System.Drawing.Point(0, 32);
            PanelDescriptionMai.Name = "PanelDescriptionMai";
            PanelDescriptionMai.Size = new System.Drawing.Size(513, 30);
            PanelDescriptionMai.TabIndex = 3;
            // 
            // LBLCount
            // 
            LBLCount.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            LBLCount.BackColor = System.Drawing.Color.Transparent;
            LBLCount.Font = new System.Drawing.Font("B Titr", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            LBLCount.ForeColor = System.Drawing.Color.Blue;
            LBLCount.Location = new System.Drawing.Point(8, 3);
            LBLCount.Name = "LBLCount";
            LBLCount.Size = new System.Drawing.Size(239, 23);
            LBLCount.TabIndex = 2;
            LBLCount.Text = "-";
            LBLCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CMBGroup
            // 
            CMBGroup.DataSource = CoustomersgroupBindingSource;
            CMBGroup.DisplayMember = "name";
            CMBGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CMBGroup.FormattingEnabled = true;
            CMBGroup.Location = new System.Drawing.Point(253, 3);
            CMBGroup.Name = "CMBGroup";
            CMBGroup.Size = new System.Drawing.Size(175, 21);
            CMBGroup.TabIndex = 1;
            CMBGroup.ValueMember = "Guid";
            // 
            // CoustomersgroupBindingSource
            // 
            CoustomersgroupBindingSource.DataSource = typeof(EntityCache.Business.CusGroupBusiness);
            CoustomersgroupBindingSource.CurrentChanged += CoustomersgroupBindingSource_CurrentChanged;
            // 
            // Label1
            // 
            Label1.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            Label1.BackColor = System.Drawing.Color.Transparent;
            Label1.Location = new System.Drawing.Point(434, 1);
            Label1.Name = "Label1";
            Label1.Size = new System.Drawing.Size(77, 23);
            Label1.TabIndex = 0;
            Label1.Text = "گروه اشخاص :";
            Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UCCustGroup1
            // 
            UCCustGroup1.ContextGuid = null;
            UCCustGroup1.Expand = true;
            UCCustGroup1.HeaderText = "گروه اشخاص";
            UCCustGroup1.HeaderText2 = null;
            UCCustGroup1.Location = new System.Drawing.Point(0, 0);
            UCCustGroup1.Name = "UCCustGroup1";
            UCCustGroup1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UCCustGroup1.Size = new System.Drawing.Size(513, 62);
            UCCustGroup1.TabIndex = 2;
            UCCustGroup1.OnExpandEvent += UCCustGroup1_OnExpand;
            UCCustGroup1.OnCollapseEvent += UCCustGroup1_OnCollapse;
            UCCustGroup1.Resize += UCCustGroup1_Resized;
            // 
            // UCCustGroup
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UCCustGroup1);
            Name = "UCCustGroup";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 63);
            PanelDescriptionMai.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)CoustomersgroupBindingSource).EndInit();
            ResumeLayout(false);
        }

        internal UCPanel UCCustGroup1;
        internal Panel PanelDescriptionMai;
        internal Label Label1;
        internal ComboBox CMBGroup;
        internal Label LBLCount;
        internal BindingSource CoustomersgroupBindingSource;
    }
}
