/*
 * Provides a base list window: a search box, Add/Edit/Delete/Select/Other buttons, a matching
 * context menu and a status strip of key hints, arranged around a grid that a derived form
 * supplies through objDGrid. Buttons and menu items forward to public events, so the owner decides
 * what each action does; only Select has a fallback, which closes the form with DialogResult.OK.
 * Key handling routes by the active control's Name, so the derived grid must be named "DGrid" for
 * Enter, Insert, F7, Delete and type-to-search to work. Each change to the search text calls the
 * virtual Search, which a derived form overrides to filter.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Forms;
using FormCustom.Properties;
using PacketParser;
using Serilog;

#endregion

namespace FormCustom
{
    public class FrmExtList : BaseForm
    {
        #region Events

        /// <summary>
        /// Raised by BtnAdd, ToolItemAdd and the Insert key in the grid; with no subscriber,
        /// nothing happens.
        /// </summary>
        public event CRMEventHandler Add_Click;

        /// <summary>
        /// Raised by BtnEdit, ToolItemModify and F7, and also by Enter or double-click in the grid
        /// while BtnSelect is hidden.
        /// </summary>
        public event CRMEventHandler Edit_Click;

        public event CRMEventHandler Delete_Click;

        public event CRMEventHandler Other_Click;

        /// <summary>
        /// When this has a subscriber, it replaces the built-in select behaviour in
        /// BtnSelect_Click, including the empty-grid warning.
        /// </summary>
        public event CRMEventHandler Select_Click;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the controls in code rather than through the designer method; if building throws,
        /// the error is only logged and the form is left partly built.
        /// </summary>
        public FrmExtList(string context)
            : base(context, null)
        {
            try
            {
                BaseInitializeComponent();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set by a derived form; OnLoad wires double-click and the context menu only when it is
        /// non-null, and BtnSelect_Click casts it to DataGridView.
        /// </summary>
        protected System.Windows.Forms.Control objDGrid;
        /// <summary>
        /// Shared by the grid and the menu items below, which reuse the button click handlers, so
        /// menu and buttons always raise the same events.
        /// </summary>
        public ContextMenuStrip contextMenuStrip1;
        public ToolStripMenuItem ToolItemSelect;
        public ToolStripMenuItem ToolItemModify;
        public ToolStripMenuItem ToolItemAdd;
        public ToolStripMenuItem ToolItemDelete;
        public ToolStripMenuItem ToolItemCancelSearch;
        /// <summary>
        /// Set on the first Dispose call so later calls return early and IsDisposed reports true.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// The labels hold static key hints for Insert, F7 and Delete; StatusLabelMessage is drawn
        /// in red for messages from derived forms.
        /// </summary>
        protected StatusStrip statusStrip1;
        protected ToolStripStatusLabel StatusLabelIns;
        protected ToolStripStatusLabel StatusLabelModiFy;
        protected ToolStripStatusLabel StatusLabelDel;
        protected ToolStripStatusLabel StatusLabel2;
        protected ToolStripStatusLabel StatusLabel1;
        protected ToolStripStatusLabel StatusLabelMessage;

        protected PanelEx PanelEx1;
        protected GroupPanel GroupPanel1;
        protected Label LabelX1;
        protected TextBoxX TxtSearch;
        protected ButtonX BtnDelete;
        protected ButtonX BtnAdd;
        protected ButtonX BtnEdit;
        protected ButtonX BtnSelect;
        protected ButtonX BtnOther;

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components;

        #endregion

        #region Overrides

        /// <summary>
        /// Empty by default; it runs on every keystroke in TxtSearch, so an override should stay
        /// fast enough to run as the user types.
        /// </summary>
        protected virtual void Search()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // Grid wiring happens here rather than in the constructor because a derived form
                // assigns objDGrid after the base constructor has finished.
                if (objDGrid != null)
                {
                    objDGrid.DoubleClick += DoubleClickInGrid;
                    objDGrid.ContextMenuStrip = contextMenuStrip1;
                }

                var cancellationToken = new System.Threading.CancellationTokenSource( 60000).Token;

                SetLables();
                // Runs after base.OnLoad, which raises Load, so a subclass can set
                // BtnSelect.Visible in its constructor or Load handler and the menu item will
                // follow.
                ToolItemSelect.Visible = BtnSelect.Visible;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Search();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                base.OnKeyDown(e);
                var controlName = ActiveControl.Name;
                // Escape works in two steps: the first press clears a non-empty search, which
                // reruns Search, and a second press closes the form.
                if (e.KeyData == Keys.Escape)
                {
                    if (TxtSearch.Text != "")
                        TxtSearch.Text = "";
                    else Close();
                }
                else
                    switch (controlName)
                    {
                        case "TxtSearch":
                            // Matches KeyData, which includes modifiers, so Shift+Up does not move
                            // focus to the grid while plain Up or Down does.
                            switch (e.KeyData)
                            {
                                case Keys.Up:
                                case Keys.Down:
                                    objDGrid.Select();
                                    break;
                            }

                            break;
                        case "DGrid":
                            // Matches KeyCode, which ignores modifiers, so for example
                            // Shift+Delete still clicks BtnDelete.
                            switch (e.KeyCode)
                            {
                                case Keys.Enter:
                                    // Handled and SuppressKeyPress stop the grid from also acting
                                    // on the key, for example moving to the next row on Enter.
                                    e.Handled = true;
                                    e.SuppressKeyPress = true;
                                    if (BtnSelect.Visible)
                                        BtnSelect.PerformClick();
                                    else
                                        BtnEdit.PerformClick();
                                    break;
                                case Keys.Insert:
                                    e.Handled = true;
                                    e.SuppressKeyPress = true;
                                    BtnAdd.PerformClick();
                                    break;
                                case Keys.F7:
                                    e.Handled = true;
                                    e.SuppressKeyPress = true;
                                    BtnEdit.PerformClick();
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
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            try
            {
                // Type-to-search: a character typed in the grid that passes IsStringOrNumber
                // replaces the whole search text, which triggers TextChanged and so Search.
                if (ActiveControl.Name == "DGrid")
                    if (e.KeyChar.IsStringOrNumber())
                    {
                        TxtSearch.Text = e.KeyChar.ToString();
                        // The caret goes after the typed character, so the next keystrokes append
                        // to it instead of overwriting it.
                        TxtSearch.SelectionStart = TxtSearch.Text.Length;
                        TxtSearch.Select();
                    }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #endregion

        #region Control Click

        private void ToolItemCancelSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting Text raises TextChanged, which already calls Search, so the next line
                // runs Search a second time.
                TxtSearch.Text = "";
                Search();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        protected void BtnSelect_Click(object sender, EventArgs e)
        {
            try
            {
                if (Select_Click == null)
                {
                    // If objDGrid is null, the lifted comparison null <= 0 is false, so no warning
                    // appears and the form closes with OK.
                    if (((DataGridView) objDGrid)?.RowCount <= 0)
                    {
                        MessageBox.Show(this, Utilities.GetTranslate("[NoItemForSelect]"), Utilities.GetTranslate("[Warning]"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        return;
                    }

                    // Setting DialogResult before Close lets a caller that used ShowDialog read OK
                    // and then read the chosen row from the grid.
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else Select_Click(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        protected void DoubleClickInGrid(object sender, EventArgs e)
        {
            try
            {
                // The name check keeps double-clicks from other controls from triggering select or
                // edit; the grid needs focus first.
                if (ActiveControl.Name == "DGrid")
                    if (BtnSelect.Visible)
                        BtnSelect.PerformClick();
                    else
                        BtnEdit.PerformClick();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }


        private void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                Add_Click?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }


        private void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                Edit_Click?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                Delete_Click?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void BtnOther_Click(object sender, EventArgs e)
        {
            try
            {
                if (Other_Click != null)
                    Other_Click(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #endregion

        #region Other

        /// <summary>
        /// No handler is attached to Load in the code shown here, so this method does not run.
        /// </summary>
        private async void FrmExtList_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only the context menu captions are translated here; the buttons, labels and status texts
        /// keep the bracketed keys set in BaseInitializeComponent.
        /// </summary>
        private void SetLables()
        {
            try
            {
                var strSelect = Utilities.GetTranslate("[انتخاب]");
                var strModify = Utilities.GetTranslate("[ویرایش]");
                var strAdd = Utilities.GetTranslate("[اضافه]");
                var strDelete = Utilities.GetTranslate("[حذف]");
                var strCancelSearch = Utilities.GetTranslate("[تمامی رکوردها نمایش داده شود]");
                ToolItemSelect.Text = strSelect;
                ToolItemModify.Text = strModify;
                ToolItemAdd.Text = strAdd;
                ToolItemDelete.Text = strDelete;
                ToolItemCancelSearch.Text = strCancelSearch;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // FrmExtList
            // 
            ClientSize = new Size(915, 561);
            Name = "FrmExtList";
            FormClosed += FrmExtList_FormClosed;
            ResumeLayout(false);
        }

        /// <summary>
        /// Disposes as soon as the form closes, so a closed instance cannot be shown again.
        /// </summary>
        private void FrmExtList_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Hides the base property; code that holds the form as a Form or Control reads only
        /// base.IsDisposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before disposal starts, so a repeat call during or after
                // base.Dispose returns at once.
                if (_isDisposed) return;
                _isDisposed = true;
                // Disposing components also disposes contextMenuStrip1, which was created with
                // this container.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #endregion

        #region BaseInitializeComponent

        /// <summary>
        /// Creates and lays out every shared control at a base size of 784 by 362; BtnSelect and
        /// BtnOther start hidden, and a derived form shows them as needed.
        /// </summary>
        protected void BaseInitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmExtList));
            contextMenuStrip1 = new ContextMenuStrip(components);
            ToolItemSelect = new ToolStripMenuItem();
            ToolItemModify = new ToolStripMenuItem();
            ToolItemAdd = new ToolStripMenuItem();
            ToolItemDelete = new ToolStripMenuItem();
            ToolItemCancelSearch = new ToolStripMenuItem();
            PanelEx1 = new PanelEx();
            BtnSelect = new ButtonX();
            BtnOther = new ButtonX();
            BtnDelete = new ButtonX();
            BtnAdd = new ButtonX();
            BtnEdit = new ButtonX();
            GroupPanel1 = new GroupPanel();
            LabelX1 = new Label();
            TxtSearch = new TextBoxX();
            statusStrip1 = new StatusStrip();
            StatusLabelIns = new ToolStripStatusLabel();
            StatusLabelModiFy = new ToolStripStatusLabel();
            StatusLabelDel = new ToolStripStatusLabel();
            StatusLabel2 = new ToolStripStatusLabel();
            StatusLabel1 = new ToolStripStatusLabel();
            StatusLabelMessage = new ToolStripStatusLabel();
            contextMenuStrip1.SuspendLayout();
            PanelEx1.SuspendLayout();
            GroupPanel1.SuspendLayout();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            contextMenuStrip1.Items.AddRange(new ToolStripItem[]
                {ToolItemSelect, ToolItemModify, ToolItemAdd, ToolItemDelete, ToolItemCancelSearch});
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.RightToLeft = RightToLeft.Yes;
            contextMenuStrip1.Size = new Size(243, 114);
            // 
            // ToolItemSelect
            // 
            ToolItemSelect.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ToolItemSelect.Name = "ToolItemSelect";
            ToolItemSelect.Size = new Size(242, 22);
            ToolItemSelect.Click += BtnSelect_Click;
            // 
            // ToolItemModify
            // 
            ToolItemModify.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            ToolItemModify.Name = "ToolItemModify";
            ToolItemModify.Size = new Size(242, 22);
            ToolItemModify.Click += BtnEdit_Click;
            // 
            // ToolItemAdd
            // 
            ToolItemAdd.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            ToolItemAdd.Name = "ToolItemAdd";
            ToolItemAdd.Size = new Size(242, 22);
            ToolItemAdd.Click += BtnAdd_Click;
            // 
            // ToolItemDelete
            // 
            ToolItemDelete.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            ToolItemDelete.Name = "ToolItemDelete";
            ToolItemDelete.Size = new Size(242, 22);
            ToolItemDelete.Click += BtnDelete_Click;
            // 
            // ToolItemCancelSearch
            // 
            ToolItemCancelSearch.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            ToolItemCancelSearch.Name = "ToolItemCancelSearch";
            ToolItemCancelSearch.Size = new Size(242, 22);
            ToolItemCancelSearch.Click += ToolItemCancelSearch_Click;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BtnSelect);
            PanelEx1.Controls.Add(BtnOther);
            PanelEx1.Controls.Add(BtnDelete);
            PanelEx1.Controls.Add(BtnAdd);
            PanelEx1.Controls.Add(BtnEdit);
            PanelEx1.Controls.Add(GroupPanel1);
            PanelEx1.Controls.Add(statusStrip1);
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Margin = new Padding(3, 2, 3, 2);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(784, 362);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            // 
            // BtnSelect
            // 
            BtnSelect.AccessibleRole = AccessibleRole.PushButton;
            BtnSelect.ColorTable = eButtonColor.Yellow;
            BtnSelect.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            BtnSelect.Location = new Point(13, 77);
            BtnSelect.Margin = new Padding(4, 3, 4, 3);
            BtnSelect.Name = "BtnSelect";
            BtnSelect.Size = new Size(127, 150);
            BtnSelect.TabIndex = 18;
            BtnSelect.TabStop = false;
            BtnSelect.Text = "[انتخاب] \r\n    \r\n    (Enter)";
            BtnSelect.Visible = false;
            BtnSelect.Click += BtnSelect_Click;
            // 
            // BtnOther
            // 
            BtnOther.AccessibleRole = AccessibleRole.PushButton;
            BtnOther.ColorTable = eButtonColor.Yellow;
            BtnOther.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            BtnOther.ImagePosition = eImagePosition.Top;
            BtnOther.Location = new Point(14, 191);
            BtnOther.Margin = new Padding(4, 3, 4, 3);
            BtnOther.Name = "BtnOther";
            BtnOther.Size = new Size(126, 32);
            BtnOther.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnOther.TabIndex = 11;
            BtnOther.TabStop = false;
            BtnOther.Visible = false;
            BtnOther.Click += BtnOther_Click;
            // 
            // BtnDelete
            // 
            BtnDelete.AccessibleRole = AccessibleRole.PushButton;
            BtnDelete.ColorTable = eButtonColor.Yellow;
            BtnDelete.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            BtnDelete.Image = Resources.edit_delete;
            BtnDelete.ImagePosition = eImagePosition.Top;
            BtnDelete.Location = new Point(13, 153);
            BtnDelete.Margin = new Padding(4, 3, 4, 3);
            BtnDelete.Name = "BtnDelete";
            BtnDelete.Size = new Size(126, 32);
            BtnDelete.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnDelete.TabIndex = 11;
            BtnDelete.TabStop = false;
            BtnDelete.Text = "[حذف] (Delete)    ";
            BtnDelete.Click += BtnDelete_Click;
            // 
            // BtnAdd
            // 
            BtnAdd.AccessibleRole = AccessibleRole.PushButton;
            BtnAdd.ColorTable = eButtonColor.Yellow;
            BtnAdd.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            BtnAdd.Image = Resources.edit_add1;
            BtnAdd.ImagePosition = eImagePosition.Top;
            BtnAdd.Location = new Point(13, 77);
            BtnAdd.Margin = new Padding(4, 3, 4, 3);
            BtnAdd.Name = "BtnAdd";
            BtnAdd.Size = new Size(126, 32);
            BtnAdd.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnAdd.TabIndex = 9;
            BtnAdd.TabStop = false;
            BtnAdd.Text = "[اضافه](Add)";
            BtnAdd.Click += BtnAdd_Click;
            // 
            // BtnEdit
            // 
            BtnEdit.AccessibleRole = AccessibleRole.PushButton;
            BtnEdit.ColorTable = eButtonColor.Yellow;
            BtnEdit.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            BtnEdit.Image = Resources.edit2;
            BtnEdit.ImagePosition = eImagePosition.Top;
            BtnEdit.Location = new Point(14, 115);
            BtnEdit.Margin = new Padding(4, 3, 4, 3);
            BtnEdit.Name = "BtnEdit";
            BtnEdit.RightToLeft = RightToLeft.Yes;
            BtnEdit.Size = new Size(126, 32);
            BtnEdit.Style = eDotNetBarStyle.StyleManagerControlled;
            BtnEdit.TabIndex = 10;
            BtnEdit.TabStop = false;
            BtnEdit.Text = "    [ویرایش](F7)";
            BtnEdit.Click += BtnEdit_Click;
            // 
            // GroupPanel1
            // 
            GroupPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GroupPanel1.CanvasColor = SystemColors.Control;
            GroupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            GroupPanel1.Controls.Add(LabelX1);
            GroupPanel1.Controls.Add(TxtSearch);
            GroupPanel1.Location = new Point(13, 11);
            GroupPanel1.Margin = new Padding(4, 3, 4, 3);
            GroupPanel1.Name = "GroupPanel1";
            GroupPanel1.Size = new Size(758, 60);
            GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            GroupPanel1.Style.BackColorGradientAngle = 90;
            GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderBottomWidth = 1;
            GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderLeftWidth = 1;
            GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderRightWidth = 1;
            GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            GroupPanel1.Style.BorderTopWidth = 1;
            GroupPanel1.Style.Class = "";
            GroupPanel1.Style.CornerDiameter = 4;
            GroupPanel1.Style.CornerType = eCornerType.Rounded;
            GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Far;
            GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            // 
            // 
            // 
            GroupPanel1.StyleMouseDown.Class = "";
            GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            // 
            // 
            // 
            GroupPanel1.StyleMouseOver.Class = "";
            GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            GroupPanel1.TabIndex = 8;
            GroupPanel1.Text = "[جستجو]";
            GroupPanel1.TitleImage = Resources.search2;
            // 
            // LabelX1
            // 
            LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX1.Location = new Point(682, 3);
            LabelX1.Margin = new Padding(4, 3, 4, 3);
            LabelX1.Name = "LabelX1";
            LabelX1.Size = new Size(66, 23);
            LabelX1.TabIndex = 0;
            LabelX1.Text = "[جستجو]  :";
            LabelX1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // TxtSearch
            // 
            TxtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // 
            // 
            // 
            TxtSearch.Border.Class = "TextBoxBorder";
            TxtSearch.Border.CornerType = eCornerType.Square;
            TxtSearch.Location = new Point(4, 3);
            TxtSearch.Margin = new Padding(4, 3, 4, 3);
            TxtSearch.Name = "TxtSearch";
            TxtSearch.Size = new Size(670, 21);
            TxtSearch.TabIndex = 1;
            TxtSearch.TextChanged += txtSearch_TextChanged;
            // 
            // statusStrip1
            // 
            statusStrip1.BackColor = Color.FromArgb(227, 239, 255);
            statusStrip1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            statusStrip1.Items.AddRange(new ToolStripItem[]
                {StatusLabelIns, StatusLabelModiFy, StatusLabelDel, StatusLabel2, StatusLabel1, StatusLabelMessage});
            statusStrip1.Location = new Point(0, 340);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Padding = new Padding(10, 0, 1, 0);
            statusStrip1.Size = new Size(784, 22);
            statusStrip1.TabIndex = 7;
            statusStrip1.Text = "statusStrip1";
            // 
            // StatusLabelIns
            // 
            StatusLabelIns.Name = "StatusLabelIns";
            StatusLabelIns.Size = new Size(71, 17);
            StatusLabelIns.Text = "[اضافه] Ins";
            // 
            // StatusLabelModiFy
            // 
            StatusLabelModiFy.Name = "StatusLabelModiFy";
            StatusLabelModiFy.Size = new Size(81, 17);
            StatusLabelModiFy.Text = ", [ویرایش] F7";
            // 
            // StatusLabelDel
            // 
            StatusLabelDel.Name = "StatusLabelDel";
            StatusLabelDel.Size = new Size(71, 17);
            StatusLabelDel.Text = ", [حذف] Del";
            // 
            // StatusLabel2
            // 
            StatusLabel2.Name = "StatusLabel2";
            StatusLabel2.Size = new Size(10, 17);
            StatusLabel2.Text = " ";
            // 
            // StatusLabel1
            // 
            StatusLabel1.Name = "StatusLabel1";
            StatusLabel1.Size = new Size(10, 17);
            StatusLabel1.Text = " ";
            // 
            // StatusLabelMessage
            // 
            StatusLabelMessage.ForeColor = Color.Red;
            StatusLabelMessage.Name = "StatusLabelMessage";
            StatusLabelMessage.Size = new Size(82, 17);
            StatusLabelMessage.Text = "                         ";
            // 
            // FrmExtList
            // 

            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 362);
            Controls.Add(PanelEx1);
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            Icon = ((Icon) (resources.GetObject("$this.Icon")));
            Margin = new Padding(4, 3, 4, 3);
            Name = "FrmExtList";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[AnavinList]";
            contextMenuStrip1.ResumeLayout(false);
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            GroupPanel1.ResumeLayout(false);
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Has the same signature as EventHandler; subscribers receive the clicked button or menu
        /// item as sender.
        /// </summary>
        public delegate void CRMEventHandler(object sender, EventArgs e);
    }
}
