/*
 * Shows ticket parts as a tree built from a flat list and lets the user filter it by text. The
 * form works either as a maintenance list or, when built with select style, as a picker that
 * closes with OK on the chosen node. CreateTree rebuilds the whole tree from _ticketLists on every
 * call. The first item becomes the root, and each later item goes under the node whose Guid equals
 * its ParentGuid, located through FindNodeInTree. When the search box is not blank, FilterNode
 * then removes nodes that don't match and lifts their children up, and the record count drops by
 * the number removed. Keys, double-click and context-menu items all route to the same button
 * handlers, and CurrGuid and NameUntilRoot read the tree's selected node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PacketParser;
using EntityCache.Business.Tickets;
using JallaLio;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using FormCustom.Cache;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace AccountingUi.SiteManagement.Ticket
{
    public partial class FrmTicketPartList : CacheBaseForm
    {
        /// <summary>
        /// Set only by the five-argument constructor; the select-style constructor leaves these
        /// four fields at their defaults.
        /// </summary>
        private readonly string _src;
        private readonly TicketTargetEnum _srcType;
        private readonly string _dest;
        private readonly TicketTargetEnum _destType;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx PanelEx1;
        private System.Windows.Forms.Label LblDesc;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Label LblRecCount;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolItemModify;
        private System.Windows.Forms.ToolStripMenuItem ToolItemSelect;
        private System.Windows.Forms.ToolStripMenuItem ToolItemInsert;
        private System.Windows.Forms.ToolStripMenuItem ToolItemDelete;
        private System.Windows.Forms.ToolStripMenuItem ToolItemCancelSearch;
        protected DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
        protected System.Windows.Forms.Label LabelX1;
        protected DevComponents.DotNetBar.Controls.TextBoxX TxtSearch;
        internal DevComponents.DotNetBar.ButtonX BtnDelete;
        internal DevComponents.DotNetBar.ButtonX BtnUpdate;
        internal DevComponents.DotNetBar.ButtonX BtnInsert;
        protected DevComponents.DotNetBar.ButtonX BtnSelect;


        /// <summary>
        /// Guid of the selected part, taken from the TicketPartBusiness stored in the node's Tag;
        /// Guid.Empty when no node is selected.
        /// </summary>
        public Guid CurrGuid
        {
            get
            {
                object tag = treeView1.SelectedNode?.Tag;
                return ((TicketPartBusiness)tag)?.Guid ?? Guid.Empty;
            }
        }
        /// <summary>
        /// Joins node names from the selected node up to the root, each followed by ';'. For
        /// example, selecting C under B under A gives "C;B;A;". It returns "" when nothing is
        /// selected or when a Tag cannot be cast, because the exception is logged and swallowed.
        /// </summary>
        public string NameUntilRoot
        {
            get
            {
                try
                {
                    string temp = "";
                    TreeNode tn = treeView1.SelectedNode;
                    while (tn != null)
                    {
                        TicketPartBusiness obj = (TicketPartBusiness)tn.Tag;
                        temp += (obj.Name + ";");
                        tn = tn.Parent;
                    }
                    return temp;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return "";
                }
            }
        }

        /// <summary>
        /// Flat source list for CreateTree, which expects the root part first and each part after
        /// its parent.
        /// </summary>
        List<TicketPartBusiness> _ticketLists = new List<TicketPartBusiness>();
        List<TicketPartBusiness> _ticketListsForDisplay = new List<TicketPartBusiness>();


        #region Constructor

        /// <summary>
        /// Stores the source and destination targets, leaving BtnSelect hidden as the designer sets
        /// it. A failure in InitializeComponent is only logged, so the form may come up partly
        /// built.
        /// </summary>
        public FrmTicketPartList(string contextGuid, string src, TicketTargetEnum srcType, string dest, TicketTargetEnum destType)
            : base(contextGuid)
        {
            try
            {
                _src = src;
                _srcType = srcType;

                _dest = dest;
                _destType = destType;

                InitializeComponent();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Chooses picker mode: selectStyle shows BtnSelect, which TicketsForm_Load then mirrors
        /// onto the context menu's select item.
        /// </summary>
        public FrmTicketPartList(string contextGuid, bool selectStyle) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                BtnSelect.Visible = selectStyle;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns contextMenuStrip1, so disposing it releases the menu
            // too.
            components?.Dispose();

            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Builds the layout. Buttons and the context-menu items that match them share one handler
        /// each, and KeyPreview is enabled so FrmTicketPartList_KeyDown sees keys before the
        /// focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTicketPartList));
            this.components = new System.ComponentModel.Container();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnSelect = new DevComponents.DotNetBar.ButtonX();
            this.BtnDelete = new DevComponents.DotNetBar.ButtonX();
            this.BtnUpdate = new DevComponents.DotNetBar.ButtonX();
            this.BtnInsert = new DevComponents.DotNetBar.ButtonX();
            this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.LabelX1 = new System.Windows.Forms.Label();
            this.TxtSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LblRecCount = new System.Windows.Forms.Label();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolItemModify = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolItemCancelSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.LblDesc = new System.Windows.Forms.Label();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BtnSelect);
            this.PanelEx1.Controls.Add(this.BtnDelete);
            this.PanelEx1.Controls.Add(this.BtnUpdate);
            this.PanelEx1.Controls.Add(this.BtnInsert);
            this.PanelEx1.Controls.Add(this.GroupPanel1);
            this.PanelEx1.Controls.Add(this.LblRecCount);
            this.PanelEx1.Controls.Add(this.treeView1);
            this.PanelEx1.Controls.Add(this.LblDesc);
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Margin = new System.Windows.Forms.Padding(2);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(784, 561);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // BtnSelect
            // 
            this.BtnSelect.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSelect.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnSelect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnSelect.Location = new System.Drawing.Point(11, 79);
            this.BtnSelect.Name = "BtnSelect";
            this.BtnSelect.Size = new System.Drawing.Size(125, 125);
            this.BtnSelect.TabIndex = 20;
            this.BtnSelect.TabStop = false;
            this.BtnSelect.Text = "انتخاب \r\n    \r\n    (Enter)";
            this.BtnSelect.Visible = false;
            this.BtnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // BtnDelete
            // 
            this.BtnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDelete.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnDelete.Image = global::AccountingUi.Properties.Resources.edit_delete;
            this.BtnDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnDelete.Location = new System.Drawing.Point(12, 160);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(124, 33);
            this.BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDelete.TabIndex = 12;
            this.BtnDelete.Text = "حـــذف (Delete)    ";
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnUpdate
            // 
            this.BtnUpdate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnUpdate.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnUpdate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnUpdate.Image = global::AccountingUi.Properties.Resources.edit2;
            this.BtnUpdate.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnUpdate.Location = new System.Drawing.Point(12, 121);
            this.BtnUpdate.Name = "BtnUpdate";
            this.BtnUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnUpdate.Size = new System.Drawing.Size(124, 33);
            this.BtnUpdate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnUpdate.TabIndex = 11;
            this.BtnUpdate.Text = "    ویرایش(F7)";
            this.BtnUpdate.Click += new System.EventHandler(this.BtnModify_Click);
            // 
            // BtnInsert
            // 
            this.BtnInsert.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnInsert.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnInsert.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtnInsert.Image = global::AccountingUi.Properties.Resources.edit_add1;
            this.BtnInsert.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnInsert.Location = new System.Drawing.Point(12, 82);
            this.BtnInsert.Name = "BtnInsert";
            this.BtnInsert.Size = new System.Drawing.Size(124, 33);
            this.BtnInsert.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnInsert.TabIndex = 10;
            this.BtnInsert.Text = "اضــافه(Insert)";
            this.BtnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.LabelX1);
            this.GroupPanel1.Controls.Add(this.TxtSearch);
            this.GroupPanel1.Location = new System.Drawing.Point(11, 10);
            this.GroupPanel1.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(761, 64);
            // 
            // 
            // 
            this.GroupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.Class = "";
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.GroupPanel1.StyleMouseDown.Class = "";
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.GroupPanel1.StyleMouseOver.Class = "";
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.TabIndex = 9;
            this.GroupPanel1.Text = "جستجو";
            this.GroupPanel1.TitleImage = global::AccountingUi.Properties.Resources.search2;
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX1.Location = new System.Drawing.Point(686, 2);
            this.LabelX1.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(58, 19);
            this.LabelX1.TabIndex = 0;
            this.LabelX1.Text = "جستجو  :";
            this.LabelX1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TxtSearch
            // 
            this.TxtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Location = new System.Drawing.Point(4, 2);
            this.TxtSearch.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.Size = new System.Drawing.Size(676, 21);
            this.TxtSearch.TabIndex = 1;
            this.TxtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // LblRecCount
            // 
            this.LblRecCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblRecCount.Location = new System.Drawing.Point(11, 513);
            this.LblRecCount.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.LblRecCount.Name = "LblRecCount";
            this.LblRecCount.Size = new System.Drawing.Size(125, 21);
            this.LblRecCount.TabIndex = 7;
            this.LblRecCount.Text = "تعداد رکورد ها";
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.ContextMenuStrip = this.contextMenuStrip1;
            this.treeView1.Location = new System.Drawing.Point(141, 82);
            this.treeView1.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.treeView1.Name = "treeView1";
            this.treeView1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.treeView1.RightToLeftLayout = true;
            this.treeView1.Size = new System.Drawing.Size(632, 452);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolItemModify,
            this.ToolItemSelect,
            this.ToolItemInsert,
            this.ToolItemDelete,
            this.ToolItemCancelSearch});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(230, 114);
            // 
            // ToolItemModify
            // 
            this.ToolItemModify.Name = "ToolItemModify";
            this.ToolItemModify.Size = new System.Drawing.Size(229, 22);
            this.ToolItemModify.Text = "ویرایش";
            this.ToolItemModify.Click += new System.EventHandler(this.BtnModify_Click);
            // 
            // ToolItemSelect
            // 
            this.ToolItemSelect.Name = "ToolItemSelect";
            this.ToolItemSelect.Size = new System.Drawing.Size(229, 22);
            this.ToolItemSelect.Text = "انتخاب";
            this.ToolItemSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // ToolItemInsert
            // 
            this.ToolItemInsert.Name = "ToolItemInsert";
            this.ToolItemInsert.Size = new System.Drawing.Size(229, 22);
            this.ToolItemInsert.Text = "اضافه";
            this.ToolItemInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // ToolItemDelete
            // 
            this.ToolItemDelete.Name = "ToolItemDelete";
            this.ToolItemDelete.Size = new System.Drawing.Size(229, 22);
            this.ToolItemDelete.Text = "حذف";
            this.ToolItemDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // ToolItemCancelSearch
            // 
            this.ToolItemCancelSearch.Name = "ToolItemCancelSearch";
            this.ToolItemCancelSearch.Size = new System.Drawing.Size(229, 22);
            this.ToolItemCancelSearch.Text = "تمامی رکوردها نمایش داده شود";
            this.ToolItemCancelSearch.Click += new System.EventHandler(this.ToolItemCancelSearch_Click);
            // 
            // LblDesc
            // 
            this.LblDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LblDesc.Location = new System.Drawing.Point(11, 538);
            this.LblDesc.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.LblDesc.Name = "LblDesc";
            this.LblDesc.Size = new System.Drawing.Size(761, 16);
            this.LblDesc.TabIndex = 8;
            this.LblDesc.Text = "توضیحات";
            // 
            // FrmTicketPartList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(100, 100);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MinimumSize = new System.Drawing.Size(515, 319);
            this.Name = "FrmTicketPartList";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "لیست بخش ها";
            this.Load += new System.EventHandler(this.TicketsForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmTicketPartList_KeyDown);
            this.PanelEx1.ResumeLayout(false);
            this.GroupPanel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        #region UserDefine

        private void TicketsForm_Load(object sender, EventArgs e)
        {
            try
            {
                DrawTree();
                // Keeps the context-menu select item in step with the button, whose visibility the
                // constructor decided.
                ToolItemSelect.Visible = BtnSelect.Visible;

                AddControlChanged(Controls);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Walks the control hierarchy recursively and hooks focus highlighting onto inputs. It
        /// matches exact types only, so a subclass of TextBox or ComboBox is not hooked.
        /// </summary>
        private void AddControlChanged(Control.ControlCollection pobj)
        {
            try
            {
                foreach (Control c in pobj)
                {
                    Type cType = c.GetType();
                    if (cType.Equals(typeof(TextBox)) || cType.Equals(typeof(TextBoxX)) ||
                            cType.Equals(typeof(ComboBox)) || cType.Equals(typeof(ComboBoxEx)))
                    {
                        c.Leave += c_OnLeave;
                        c.Enter += c_OnEnter;
                    }
                    AddControlChanged(c.Controls);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void c_OnEnter(object sender, EventArgs e)
        {

            ((Control)sender).BackColor = System.Drawing.Color.Yellow;

        }
        private void c_OnLeave(object sender, EventArgs e)
        {
            ((Control)sender).BackColor = System.Drawing.Color.White;
        }
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Each keystroke rebuilds the whole tree from _ticketLists and reapplies the
                // filter, rather than filtering the tree that is already shown.
                CreateTree(Guid.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void FrmTicketPartList_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                string str = ActiveControl.Name;
                // KeyData includes modifiers, so Shift+Escape does not match. The first Escape
                // clears the search, which rebuilds the tree through TextChanged; a second Escape
                // on an empty box closes the form.
                if (e.KeyData == Keys.Escape)
                {
                    if (TxtSearch.Text != "")
                    {
                        TxtSearch.Text = "";
                    }
                    else
                    {
                        Close();
                    }
                }
                else
                {
                    switch (str)
                    {
                        case "TxtSearch":
                            // Up and Down from the search box move focus into the tree so the user
                            // can browse the results.
                            if (e.KeyData == Keys.Down || e.KeyData == Keys.Up)
                                treeView1.Select();
                            break;

                        case "treeView1":
                            // KeyCode ignores modifiers, so for example Shift+Delete also triggers
                            // delete here. Suppressing the key press keeps the tree from handling
                            // the key itself.
                            switch (e.KeyCode)
                            {
                                case Keys.Insert:
                                    e.Handled = true;
                                    e.SuppressKeyPress = true;
                                    BtnInsert.PerformClick();
                                    break;
                                case Keys.Return:
                                    e.Handled = true;
                                    e.SuppressKeyPress = true;
                                    // Enter picks the node in picker mode and edits it otherwise,
                                    // the same choice that double-click makes.
                                    if (BtnSelect.Visible)
                                        BtnSelect.PerformClick();
                                    else
                                        BtnUpdate.PerformClick();
                                    break;
                                case Keys.F7:
                                    e.Handled = true;
                                    e.SuppressKeyPress = true;
                                    BtnUpdate.PerformClick();
                                    break;
                                case Keys.Delete:
                                    e.Handled = true;
                                    e.SuppressKeyPress = true;
                                    BtnDelete.PerformClick();
                                    break;
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set before Close so that a ShowDialog caller gets OK and can
                // then read CurrGuid or NameUntilRoot.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void ToolItemCancelSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing the text already rebuilds the tree through TextChanged, so the tree is
                // built twice here.
                TxtSearch.Text = "";
                CreateTree(Guid.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void treeView1_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (BtnSelect.Visible)
                    BtnSelect.PerformClick();
                else
                    BtnUpdate.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                SetLabels();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Filters the tree in post-order. Children are processed first, and a child that returns
        /// true was removed, so the index is not advanced because the next sibling has shifted into
        /// slot i. A node whose text lacks toFilter (case-sensitive) is removed unless it is the
        /// root, and its children are appended to its parent. count totals the removals in the
        /// subtree: with filter "ab", a node "Y" holding "Zab" loses Y, keeps Zab under Y's parent,
        /// and counts 1.
        /// </summary>
        private bool FilterNode(TreeNode node, string toFilter, out int count)
        {
            try
            {
                count = 0;
                bool hidden = false;
                int i = 0;
                while (i < node.Nodes.Count)
                {
                    if (!FilterNode(node.Nodes[i], toFilter, out int childCount))
                        i++;
                    count += childCount;
                }
                if (!node.Text.Contains(toFilter))
                {
                    TreeNode tnParrent = node.Parent;
                    if (node.Parent != null)
                    {
                        node.Parent.Nodes.Remove(node);
                        hidden = true;
                        count++;
                        foreach (TreeNode tn in node.Nodes)
                        {
                            tnParrent.Nodes.Add(tn);
                        }
                    }

                }

                return hidden;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                count = 0;
                return false;
            }
        }

        #endregion

        #region Function

        private void CreateTree(Guid idSelectedNode)
        {
            try
            {
                TreeNode nodeSelected = null;
                treeView1.Nodes.Clear();
                TreeNodeCollection tnc = treeView1.Nodes;
                // The first item is taken as the root. SelectedNode is then used as a cursor that
                // holds the last parent found, so runs of siblings skip the search.
                if (_ticketLists.Count > 0)
                {
                    TreeNode tn = new TreeNode(_ticketLists[0].Name);
                    if (_ticketLists[0].Guid == idSelectedNode)
                        nodeSelected = tn;
                    tn.Tag = _ticketLists[0];
                    tnc.Add(tn);
                    tnc = tn.Nodes;
                    treeView1.SelectedNode = tn;
                    for (int i = 1; i < _ticketLists.Count; i++)
                    {
                        TicketPartBusiness parentObj =
                                    (TicketPartBusiness)treeView1.SelectedNode.Tag;

                        tn = new TreeNode(_ticketLists[i].Name);
                        tn.Tag = _ticketLists[i];
                        if (_ticketLists[i].Guid == idSelectedNode)
                            nodeSelected = tn;
                        // When the item's parent is not the current cursor, the search moves the
                        // cursor and target collection to the matching node. If nothing matches,
                        // the item goes into the last used collection.
                        if (parentObj.Guid != _ticketLists[i].ParentGuid)
                        {
                            TreeNode tnResult = FindNodeInTree(treeView1.TopNode, _ticketLists[i]);
                            if (tnResult != null)
                                tnc = tnResult.Nodes;
                        }
                        tnc.Add(tn);
                    }
                }
                // "#,##0" adds group separators, so for example 1234 shows as 1,234.
                LblRecCount.Text = "رکوردها : " + _ticketLists.Count.ToString("#,##0");
                string txt = TxtSearch.Text.FixString().Trim();
                if (txt != "")
                {
                    int count = 0;
                    string text = TxtSearch.Text.FixString().Trim();
                    FilterNode(treeView1.TopNode, text, out count);
                    // The shown count is the total minus the nodes FilterNode removed; for
                    // example, 50 items with 12 removed shows 38.
                    LblRecCount.Text = "رکوردها : " + (_ticketLists.Count - count).ToString("#,##0");
                }
                SetLabels();
                // Restores the selection only if some item's Guid equals idSelectedNode. Otherwise
                // the selection stays wherever the build cursor last left it.
                if (nodeSelected != null)
                {
                    treeView1.SelectedNode = nodeSelected;
                    treeView1.Focus();
                    treeView1.SelectedNode.Expand();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns a node whose part Guid equals pnode.ParentGuid and makes it the selected node,
        /// or returns null when the search finds no match. It checks the current node, recurses
        /// into ptree's children, and moves to the next sibling only when no child search
        /// succeeded. The JaegerMonitor is disposed when the method exits.
        /// </summary>
        private TreeNode FindNodeInTree(TreeNode ptree, TicketPartBusiness pnode)
        {
            using var logger = new JaegerMonitor();

            try
            {
                TreeNode tn = ptree;
                bool ok = false;
                if (tn != null)
                {
                    do
                    {
                        if (tn.Tag != null)
                        {
                            if (((TicketPartBusiness)tn.Tag).Guid ==
                                                                    pnode.ParentGuid)
                            {
                                // Selecting the match is what advances CreateTree's parent cursor,
                                // as well as the node returned here.
                                treeView1.SelectedNode = tn;
                                break;
                            }
                        }
                        foreach (TreeNode ptnode in ptree.Nodes)
                        {
                            tn = FindNodeInTree(ptnode, pnode);

                            if (tn != null)
                            {
                                ok = true;
                                break;
                            }

                        }
                        // A child match sets ok, so the loop runs again on the found node; its
                        // Guid check then matches and the loop breaks.
                        if (!ok)
                            tn = tn?.NextNode;

                    } while (tn != null);
                }
                return tn;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return null;
        }

        #endregion
    }
}
