/*
 * Lays out the control: a collapsible header panel plus a row holding a caption, a drop-down list
 * of customer groups and a count label. The list shows each group's name and yields its Guid, and
 * the panel's expand, collapse and resize events go to handlers in the partial class.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public partial class UCCustGroup : UserControl
{
    private bool _Enable;

    private string _contextGuid;

    internal UCPanel UCCustGroup1;

    internal Panel PanelDescriptionMai;

    internal Label Label1;

    internal ComboBox CMBGroup;

    internal Label LBLCount;
    
    internal BindingSource CoustomersgroupBindingSource;

    private IContainer components;

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            // The container owns the binding source, so disposing it releases that component as
            // well.
            components?.Dispose();
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        this.components = new Container();
        this.PanelDescriptionMai = new Panel();
        this.LBLCount = new Label();
        this.CMBGroup = new ComboBox();
        this.CoustomersgroupBindingSource = new BindingSource(this.components);
        this.Label1 = new Label();
        this.UCCustGroup1 = new UCPanel();
        this.PanelDescriptionMai.SuspendLayout();
        ((ISupportInitialize)this.CoustomersgroupBindingSource).BeginInit();
        this.SuspendLayout();
        // 
        // PanelDescriptionMai
        // 
        this.PanelDescriptionMai.BackColor = Color.Transparent;
        this.PanelDescriptionMai.Controls.Add(this.LBLCount);
        this.PanelDescriptionMai.Controls.Add(this.CMBGroup);
        this.PanelDescriptionMai.Controls.Add(this.Label1);
        this.PanelDescriptionMai.Location = new Point(0, 32);
        this.PanelDescriptionMai.Name = "PanelDescriptionMai";
        this.PanelDescriptionMai.Size = new Size(513, 30);
        this.PanelDescriptionMai.TabIndex = 3;
        // 
        // LBLCount
        // 
        this.LBLCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.LBLCount.BackColor = Color.Transparent;
        this.LBLCount.Font = new Font("B Titr", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
        this.LBLCount.ForeColor = Color.Blue;
        this.LBLCount.Location = new Point(8, 3);
        this.LBLCount.Name = "LBLCount";
        this.LBLCount.Size = new Size(239, 23);
        this.LBLCount.TabIndex = 2;
        this.LBLCount.Text = "-";
        this.LBLCount.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // CMBGroup
        // 
        this.CMBGroup.DataSource = this.CoustomersgroupBindingSource;
        this.CMBGroup.DisplayMember = "name";
        this.CMBGroup.DropDownStyle = ComboBoxStyle.DropDownList;
        this.CMBGroup.FormattingEnabled = true;
        this.CMBGroup.Location = new Point(253, 3);
        this.CMBGroup.Name = "CMBGroup";
        this.CMBGroup.Size = new Size(175, 21);
        this.CMBGroup.TabIndex = 1;
        this.CMBGroup.ValueMember = "Guid";
        // 
        // CoustomersgroupBindingSource
        // 
        this.CoustomersgroupBindingSource.DataSource = typeof(CusGroupBusiness);
        this.CoustomersgroupBindingSource.CurrentChanged += new EventHandler(this.CoustomersgroupBindingSource_CurrentChanged);
        // 
        // Label1
        // 
        this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.Label1.BackColor = Color.Transparent;
        this.Label1.Location = new Point(434, 1);
        this.Label1.Name = "Label1";
        this.Label1.Size = new Size(77, 23);
        this.Label1.TabIndex = 0;
        this.Label1.Text = "[گروه اشخاص :]";
        this.Label1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // UCCustGroup1
        // 
        this.UCCustGroup1.ContextGuid = null;
        this.UCCustGroup1.Expand = true;
        this.UCCustGroup1.HeaderText = "[گروه اشخاص]";
        this.UCCustGroup1.HeaderText2 = null;
        this.UCCustGroup1.IsShowPic = true;
        this.UCCustGroup1.Location = new Point(0, 0);
        this.UCCustGroup1.Name = "UCCustGroup1";
        this.UCCustGroup1.RightToLeft = RightToLeft.Yes;
        this.UCCustGroup1.Size = new Size(513, 62);
        this.UCCustGroup1.TabIndex = 2;
        this.UCCustGroup1.TitleFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 178);
        this.UCCustGroup1.OnExpandEvent += new Action(this.UCCustGroup1_OnExpand);
        this.UCCustGroup1.OnCollapseEvent += new Action(this.UCCustGroup1_OnCollapse);
        this.UCCustGroup1.Resize += new EventHandler(this.UCCustGroup1_Resized);
        // 
        // UCCustGroup
        // 
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.PanelDescriptionMai);
        this.Controls.Add(this.UCCustGroup1);
        this.Name = "UCCustGroup";
        this.RightToLeft = RightToLeft.Yes;
        this.Size = new Size(513, 63);
        this.PanelDescriptionMai.ResumeLayout(false);
        ((ISupportInitialize)this.CoustomersgroupBindingSource).EndInit();
        this.ResumeLayout(false);
    }
}
