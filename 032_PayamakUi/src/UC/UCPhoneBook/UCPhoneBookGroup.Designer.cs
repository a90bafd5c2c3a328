namespace PayamakUi.UC.UCPhoneBook
{
    partial class UCPhoneBookGroup : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        internal DevComponents.DotNetBar.Controls.GroupPanel GP_Group;
        internal DevComponents.DotNetBar.ButtonX BTNDelete;
        internal DevComponents.DotNetBar.ButtonX BTNEdite;
        internal DevComponents.DotNetBar.ButtonX BTNAdd;
        internal System.Windows.Forms.Label Lbl_Group;
        internal System.Windows.Forms.TreeView TV;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTName;
        internal DevComponents.DotNetBar.ButtonX BTNSave;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCPhoneBookGroup));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("مشتریان");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("دوستان");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("اقوام");
            this.GP_Group = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.BTNSave = new DevComponents.DotNetBar.ButtonX();
            this.BTNDelete = new DevComponents.DotNetBar.ButtonX();
            this.BTNEdite = new DevComponents.DotNetBar.ButtonX();
            this.BTNAdd = new DevComponents.DotNetBar.ButtonX();
            this.TV = new System.Windows.Forms.TreeView();
            this.TXTName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.Lbl_Group = new System.Windows.Forms.Label();
            this.GP_Group.SuspendLayout();
            this.SuspendLayout();
            // 
            // GP_Group
            // 
            this.GP_Group.BackColor = System.Drawing.Color.Transparent;
            this.GP_Group.CanvasColor = System.Drawing.SystemColors.Control;
            this.GP_Group.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GP_Group.Controls.Add(this.BTNSave);
            this.GP_Group.Controls.Add(this.BTNDelete);
            this.GP_Group.Controls.Add(this.BTNEdite);
            this.GP_Group.Controls.Add(this.BTNAdd);
            this.GP_Group.Controls.Add(this.TV);
            this.GP_Group.Controls.Add(this.TXTName);
            this.GP_Group.Controls.Add(this.Lbl_Group);
            this.GP_Group.DisabledBackColor = System.Drawing.Color.Empty;
            this.GP_Group.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GP_Group.Location = new System.Drawing.Point(0, 0);
            this.GP_Group.Name = "GP_Group";
            this.GP_Group.Size = new System.Drawing.Size(142, 428);
            this.GP_Group.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GP_Group.Style.BackColorGradientAngle = 90;
            this.GP_Group.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GP_Group.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GP_Group.Style.BorderBottomWidth = 1;
            this.GP_Group.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GP_Group.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GP_Group.Style.BorderLeftWidth = 1;
            this.GP_Group.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GP_Group.Style.BorderRightWidth = 1;
            this.GP_Group.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GP_Group.Style.BorderTopWidth = 1;
            this.GP_Group.Style.CornerDiameter = 4;
            this.GP_Group.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GP_Group.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GP_Group.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GP_Group.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GP_Group.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GP_Group.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GP_Group.TabIndex = 6;
            this.GP_Group.Text = "گــــــــــروه هـــــا";
            // 
            // BTNSave
            // 
            this.BTNSave.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTNSave.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNSave.Enabled = false;
            this.BTNSave.Image = (System.Drawing.Image)resources.GetObject("BTNSave.Image");
            this.BTNSave.Location = new System.Drawing.Point(105, 367);
            this.BTNSave.Name = "BTNSave";
            this.BTNSave.Size = new System.Drawing.Size(28, 28);
            this.BTNSave.TabIndex = 25;
            this.BTNSave.Tooltip = "ثبت اطلاعات";
            this.BTNSave.Click += new System.EventHandler(this.BTNSave_Click);
            // 
            // BTNDelete
            // 
            this.BTNDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTNDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNDelete.Image = (System.Drawing.Image)resources.GetObject("BTNDelete.Image");
            this.BTNDelete.Location = new System.Drawing.Point(71, 367);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.Size = new System.Drawing.Size(28, 28);
            this.BTNDelete.TabIndex = 6;
            this.BTNDelete.Tooltip = "   حذف گروه انتخابی";
            this.BTNDelete.Click += new System.EventHandler(this.BTNDelete_Click);
            // 
            // BTNEdite
            // 
            this.BTNEdite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNEdite.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTNEdite.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNEdite.Image = (System.Drawing.Image)resources.GetObject("BTNEdite.Image");
            this.BTNEdite.Location = new System.Drawing.Point(37, 367);
            this.BTNEdite.Name = "BTNEdite";
            this.BTNEdite.Size = new System.Drawing.Size(28, 28);
            this.BTNEdite.TabIndex = 7;
            this.BTNEdite.Tooltip = "ویرایش گروه انتخابی";
            this.BTNEdite.Click += new System.EventHandler(this.BTNEdite_Click);
            // 
            // BTNAdd
            // 
            this.BTNAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.BTNAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNAdd.Image = (System.Drawing.Image)resources.GetObject("BTNAdd.Image");
            this.BTNAdd.Location = new System.Drawing.Point(3, 367);
            this.BTNAdd.Name = "BTNAdd";
            this.BTNAdd.Size = new System.Drawing.Size(28, 28);
            this.BTNAdd.TabIndex = 5;
            this.BTNAdd.Tooltip = "اضافه کردن گروه جدید";
            this.BTNAdd.Click += new System.EventHandler(this.BTNAdd_Click);
            // 
            // TV
            // 
            this.TV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TV.CheckBoxes = true;
            this.TV.Location = new System.Drawing.Point(3, 3);
            this.TV.Name = "TV";
            treeNode1.Name = "Node0";
            treeNode1.Text = "مشتریان";
            treeNode2.Name = "Node3";
            treeNode2.Text = "دوستان";
            treeNode3.Name = "Node6";
            treeNode3.Text = "اقوام";
            this.TV.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode1, treeNode2, treeNode3 });
            this.TV.RightToLeftLayout = true;
            this.TV.Size = new System.Drawing.Size(130, 332);
            this.TV.TabIndex = 5;
            this.TV.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.TV_AfterCheck);
            this.TV.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TV_AfterSelect);
            // 
            // TXTName
            // 
            this.TXTName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TXTName.Border.Class = "TextBoxBorder";
            this.TXTName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTName.Location = new System.Drawing.Point(3, 341);
            this.TXTName.Name = "TXTName";
            this.TXTName.Size = new System.Drawing.Size(73, 20);
            this.TXTName.TabIndex = 8;
            this.TXTName.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // Lbl_Group
            // 
            this.Lbl_Group.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.Lbl_Group.Location = new System.Drawing.Point(82, 341);
            this.Lbl_Group.Name = "Lbl_Group";
            this.Lbl_Group.Size = new System.Drawing.Size(57, 18);
            this.Lbl_Group.TabIndex = 11;
            this.Lbl_Group.Text = "نــام گــروه :";
            this.Lbl_Group.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UCPhoneBookGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.GP_Group);
            this.Name = "UCPhoneBookGroup";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(142, 428);
            this.GP_Group.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
