using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCDepot : UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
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
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PanelDescriptionMai = new Panel();
            CMBDepot = new ComboBox();
            ProductsanbarBindingSource = new BindingSource(components);
            Label1 = new Label();
            UcHesabSelect1 = new UCPanel();
            PanelDescriptionMai.SuspendLayout();
            ((ISupportInitialize)ProductsanbarBindingSource).BeginInit();
            SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            PanelDescriptionMai.BackColor = Color.Transparent;
            PanelDescriptionMai.Controls.Add(CMBDepot);
            PanelDescriptionMai.Controls.Add(Label1);
            PanelDescriptionMai.Location = new Point(0, 32);
            PanelDescriptionMai.Name = "PanelDescriptionMai";
            PanelDescriptionMai.Size = new Size(513, 31);
            PanelDescriptionMai.TabIndex = 3;
            // 
            // CMBDepot
            // 
            CMBDepot.DataSource = ProductsanbarBindingSource;
            CMBDepot.DisplayMember = "name";
            CMBDepot.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBDepot.FormattingEnabled = true;
            CMBDepot.Location = new Point(272, 6);
            CMBDepot.Name = "CMBDepot";
            CMBDepot.Size = new Size(170, 21);
            CMBDepot.TabIndex = 1;
            CMBDepot.ValueMember = "Guid";
            CMBDepot.SelectedIndexChanged += CMDSearch_SelectedIndexChanged;
            // 
            // ProductsanbarBindingSource
            // 
            ProductsanbarBindingSource.DataSource = typeof(EntityCache.Business.DepotBusiness);
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.BackColor = Color.Transparent;
            Label1.Location = new Point(448, 4);
            Label1.Name = "Label1";
            Label1.Size = new Size(58, 23);
            Label1.TabIndex = 0;
            Label1.Text = "انبار :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.ContextGuid = null;
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "انبار";
            UcHesabSelect1.HeaderText2 = null;
            UcHesabSelect1.Location = new Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new Size(513, 63);
            UcHesabSelect1.TabIndex = 2;
            UcHesabSelect1.OnExpandEvent += UcHesabSelect1_OnExpand;
            UcHesabSelect1.OnCollapseEvent += UcHesabSelect1_OnCollapse;
            UcHesabSelect1.Load += UCDescription_Load;
            UcHesabSelect1.Resize += UcHesabSelect1_Resized;
            // 
            // UCDepot
            // 
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UcHesabSelect1);
            Name = "UCDepot";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 64);
            PanelDescriptionMai.ResumeLayout(false);
            ((ISupportInitialize)ProductsanbarBindingSource).EndInit();
            ResumeLayout(false);
        }

        internal UCPanel UcHesabSelect1;
        internal Panel PanelDescriptionMai;
        internal Label Label1;
        internal ComboBox CMBDepot;
        internal BindingSource ProductsanbarBindingSource;
    }
}
