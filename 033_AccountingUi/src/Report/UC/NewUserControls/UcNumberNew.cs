/*
 * Hosts a collapsible report filter for a document number: the user picks a mode (equal, more
 * than, less than, between or list) in cmbNumber and enters one or two bounds or a comma-separated
 * list. The NumberFrom, NumberTo, Numbers and NumbersList getters read those controls each time
 * they are called, so callers always get values from the current UI. When the pane is collapsed or
 * the control is hidden, the getters return neutral values (-1, int.MaxValue or empty). SetNumbers
 * runs the other way: it infers a mode from bounds or a list and fills the controls. RefreshTitle
 * mirrors the current choice into the pane's second title whenever the mode, a value or the expand
 * state changes.
 */
using PacketParser;
using PacketParser.Entities;

using System;
using System.Collections.Generic;
using System.Linq;


namespace AccountingUi.Report.UC.NewUserControls
{
    using ENNumberSelectionType = PacketParser.Entities.ENNumberSelectionType; // the filters set it as PacketParser's (same members)
    /// <summary>
    /// Hosts the number filter described above and exposes its bounds and list to the report code.
    /// </summary>
    public class UcNumberNew : System.Windows.Forms.UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        #region Controls
        private System.ComponentModel.IContainer components;
        private UcFilterPanelNew UcPane1;
        internal System.Windows.Forms.ComboBox cmbNumber;
        internal System.Windows.Forms.Label Label1;
        /// <summary>
        /// Visible only in Between mode, where it holds the upper bound.
        /// </summary>
        internal System.Windows.Forms.NumericUpDown txtNumberTo;
        /// <summary>
        /// Holds the only value in the Equal, MoreThan and LessThan modes. In LessThan mode that
        /// value is the upper bound.
        /// </summary>
        internal System.Windows.Forms.NumericUpDown txtNumberFrom;
        internal UCList UcList1;
        #endregion

        private string _contextGuid;
        /// <summary>
        /// Setting this forwards the value to UcList1, so it must not be set before
        /// InitializeComponent has created that control.
        /// </summary>
        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                _contextGuid = value;
                UcList1.ContextGuid = _contextGuid;
            }
        }
        #region Properties
        private Boolean _enable = true;

        public Boolean Enable
        {
            get { return _enable; }
            // The assigned value is not used here: the enabled state is copied from
            // UcPane1.Expand. That is why callers write `Enable = Enable` to bring it back in step
            // with the pane.
            set
            {
                _enable = UcPane1.Expand;
                if (_enable == true)
                {
                    RefreshTitle();
                }
                else
                {
                    UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
                }
            }
        }
        ENNumberSelectionType _searchType;
        public ENNumberSelectionType SearchType
        {
            // Casts the combo index straight to the enum, so the item order in InitializeComponent
            // must match the enum's numeric values. If nothing is selected, the result is
            // MoreThan.
            get
            {
                if (cmbNumber.SelectedIndex == -1)
                    return ENNumberSelectionType.MoreThan;
                else
                    _searchType = (ENNumberSelectionType)cmbNumber.SelectedIndex;

                return _searchType;
            }
            set
            {
                this._searchType = value;
                RefreshTitle();
            }
        }
        private int _numberFrom;
        public int NumberFrom
        {
            get
            {
                // Gives the lower bound for the current mode: -1 means there is no lower bound.
                // For example, Equal mode with 0 in the box gives -1, not 0.
                switch (this.SearchType)
                {
                    case ENNumberSelectionType.Between:
                        _numberFrom = (int)this.txtNumberFrom.Value;
                        break;
                    case ENNumberSelectionType.Equel:
                        if (this.txtNumberFrom.Value == 0)
                        {
                            _numberFrom = -1;
                        }
                        else
                        {
                            _numberFrom = (int)this.txtNumberFrom.Value;
                        }
                        break;
                    case ENNumberSelectionType.LessThan:
                        _numberFrom = -1;
                        break;
                    case ENNumberSelectionType.MoreThan:
                         _numberFrom = (int)this.txtNumberFrom.Value;
                        break;
                    case ENNumberSelectionType.List:
                        // List mode returns at once, skipping the enabled and visible check below,
                        // because the list is read through Numbers and NumbersList instead.
                        return -1;
                    default:
                        break;
                }

                // A collapsed pane or a hidden control turns the bound off by returning -1.
                if (_enable && this.Visible)
                    return _numberFrom;
                else
                    return -1;
            }
            set
            {
                _numberFrom = value;
            }
        }

        private int _numberTo;

        public int NumberTo
        {
            get
            {
                // In LessThan mode the upper bound comes from txtNumberFrom, because that is the
                // only box shown in that mode.
                if (this.SearchType == ENNumberSelectionType.Between)
                {
                    _numberTo = (int)this.txtNumberTo.Value;
                }
                else if (this.SearchType == ENNumberSelectionType.Equel)
                {
                    _numberTo = (int)this.txtNumberFrom.Value;
                }
                else if (this.SearchType == ENNumberSelectionType.LessThan)
                {
                    _numberTo = (int)this.txtNumberFrom.Value;
                }
                else if (this.SearchType == ENNumberSelectionType.MoreThan)
                {
                    // برای این حالت مقدار پیشفرض باید باید بسیار بزرگ باشد
                    // زیرا در فرانت تمام اسناد   
                    // OrderId <=NumberTo
                    // را به همراه لحاظ شود
                    _numberTo = int.MaxValue;
                }
                else if (this.SearchType == ENNumberSelectionType.List)
                {
                    _numberTo = -1;
                }
                // Any value below 1, or a disabled or hidden control, gives int.MaxValue, meaning
                // no upper bound. For example, LessThan with 50 gives 50, while LessThan with 0
                // gives int.MaxValue.
                if (_enable && this.Visible && _numberTo >= 1)
                    return _numberTo;
                else
                    return int.MaxValue;  
            }
            set
            {
                _numberTo = value;
            }

        }
        public string Numbers
        {
            get
            {
                if (_enable == false || this.Visible == false)
                {
                    return "";
                }
                string list = "";

                if (SearchType == ENNumberSelectionType.List)
                {
                    // Splits the cleaned text on commas, removes duplicate tokens and keeps only
                    // tokens that parse to a positive number. For example, the tokens
                    // "5","5","0","7" become "5,7".
                    List<string> tList = PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(this.UcList1.listOfNumbers), ",").Split(",".ToCharArray()).Distinct().ToList();
                    foreach (var item in tList)
                    {
                        if (Utilities.ParseToInt(item, 0) > 0)
                        {
                            if (list.Trim() == "")
                                list = item;
                            else
                                list = list + "," + item;
                        }

                    }
                }
                return list;
            }
        }
        public List<Int32> NumbersList
        {
            get
            {
                // Same filtering as Numbers, but returns ints. If an exception occurs it is
                // logged, and whatever was collected so far is returned.
                List<Int32> tLIst = new List<Int32>();
                try
                {
                    if (_enable == false || this.Visible == false)
                    {
                        return tLIst;
                    }
                    if (this.SearchType == ENNumberSelectionType.List)
                    {
                        List<string> tList = PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(this.UcList1.listOfNumbers), ",").Split(",".ToCharArray()).Distinct().ToList();
                        foreach (var item in tList)
                        {
                            if (Utilities.ParseToInt(item, 0) > 0)
                            {
                                tLIst.Add(Utilities.ParseToInt(item, 0));
                            }

                        }
                    }
                }
                catch (Exception ex_1)
                {

                    Serilog.Log.Error(ex_1, "");
                }
                return tLIst;
            }
            set
            {
                // A null or empty list leaves the current list text as it is.
                if (value == null || value.Any() == false)
                {
                    return;
                }

                // Convert the list to a comma-separated string
                UcList1.listOfNumbers = string.Join(",", value);
            }
        }
        public string Title
        {
            get { return UcPane1.Title1; }
            set { UcPane1.Title1 = value; }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Reads NumberFrom and NumberTo, so a disabled or hidden control shows -1 or int.MaxValue
        /// in the title. List mode matches no branch and leaves Title2 as it is.
        /// </summary>
        private void RefreshTitle()
        {
            try
            {
                if (this.SearchType == ENNumberSelectionType.Between)
                {
                    UcPane1.Title2 = Utilities.GetTranslate("شماره مابین ") + this.NumberFrom.ToString() + Utilities.GetTranslate(" و ") + this.NumberTo.ToString() + Utilities.GetTranslate(" باشد ");
                }
                else if (this.SearchType == ENNumberSelectionType.Equel)
                {
                    UcPane1.Title2 = Utilities.GetTranslate("شماره مساوی ") + this.NumberFrom.ToString() + Utilities.GetTranslate(" باشد");
                }
                else if (this.SearchType == ENNumberSelectionType.LessThan)
                {
                    UcPane1.Title2 = Utilities.GetTranslate("شماره کوچکتر از ") + this.NumberTo.ToString() + Utilities.GetTranslate(" باشد");
                }
                else if (this.SearchType == ENNumberSelectionType.MoreThan)
                {
                    UcPane1.Title2 = Utilities.GetTranslate("شماره بزگتر از ") + this.NumberFrom.ToString() + Utilities.GetTranslate(" باشد ");
                }

            }
            catch (Exception ex )
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public event System.Action OnExpandChanged;
        /// <summary>
        /// Handles both the expand and the collapse event of UcPane1. It syncs Enable with the
        /// pane, resizes to 72 or 30 pixels, then notifies OnExpandChanged listeners so the host
        /// can re-layout.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            try
            {

                this.Enable = this.Enable;

                if (UcPane1.Expand == true)
                {
                    this.Height = 72;
                }
                else if (UcPane1.Expand == false)
                {
                    this.Height = 30;
                }
                this.OnExpandChanged?.Invoke();
            }
            catch (Exception ex )
            { Serilog.Log.Error(ex, ""); }

        }
        #endregion

        #region Functions
        // The reservation filter gives bounds only.
        public void SetNumbers(Int32 numberFrom, Int32 numberTo) => SetNumbers(numberFrom, numberTo, null);

        /// <summary>
        /// The NumberFrom and NumberTo setters only store the backing fields, and the getters
        /// overwrite those fields from the controls. So it is the mode and box values set below
        /// that take effect. The branches are tried in order: a non-empty list, then equal bounds,
        /// then two positive bounds, then open-ended bounds. For example, (10,20) gives Between,
        /// (10,int.MaxValue) gives MoreThan 10, and (0,50) gives LessThan 50. Bounds of (0,0) match
        /// no branch and leave the mode unchanged.
        /// </summary>
        public void SetNumbers(Int32 numberFrom, Int32 numberTo, List<int> numberList)
        {
            try
            {
                this.NumberFrom = numberFrom;
                this.NumberTo = numberTo;
                this.NumbersList = numberList;
                if (numberList != null && numberList.Any())
                {
                    // Changing the index raises SelectedIndexChanged, which updates visibility and
                    // the title before the values are written. The later ValueChanged events then
                    // refresh the title again.
                    cmbNumber.SelectedIndex = (int)ENNumberSelectionType.List;
                    this.UcList1.listOfNumbers = string.Join(",", numberList);
                }
                else if (numberFrom > 0 && numberTo > 0 && numberFrom == numberTo)
                {
                    cmbNumber.SelectedIndex = (int)ENNumberSelectionType.Equel;
                    this.txtNumberFrom.Value = numberFrom;
                    txtNumberTo.Value = numberTo;
                }
                else if (numberFrom > 0 && numberTo > 0 && numberTo != Int32.MaxValue)
                {
                    cmbNumber.SelectedIndex = (int)ENNumberSelectionType.Between;
                    this.txtNumberFrom.Value = numberFrom;
                    txtNumberTo.Value = numberTo;
                }
                else if ((numberFrom > 0 && numberTo <= 0) || (numberFrom > 0 && numberTo == Int32.MaxValue))
                {
                    cmbNumber.SelectedIndex = (int)ENNumberSelectionType.MoreThan;
                    this.txtNumberFrom.Value = numberFrom;

                }
                else if (numberFrom <= 0 && numberTo > 0)
                {
                    cmbNumber.SelectedIndex = (int)ENNumberSelectionType.LessThan;
                    // The upper bound goes into txtNumberFrom, because NumberTo reads that box in
                    // LessThan mode.
                    this.txtNumberFrom.Value = numberTo;
                }

            }
            catch (Exception ex )
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Both pane events share one handler. Selecting index 0 runs the combo handler, which
        /// hides the list and the second box. The closing `Enable = Enable` sets the first title
        /// state.
        /// </summary>
        public UcNumberNew()
        {
            try
            {
                this.InitializeComponent();

                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;

                UcPane1.ExpandeHeight = 72;
                cmbNumber.SelectedIndex = 0;
                this.Enable = this.Enable;
            }
            catch (Exception ex )
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes designer-owned components only on an explicit dispose, then lets the base class
        /// release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        /// <summary>
        /// The combo items must stay in the enum's numeric order, because SearchType and SetNumbers
        /// convert between index and enum by casting.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbNumber = new System.Windows.Forms.ComboBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtNumberTo = new System.Windows.Forms.NumericUpDown();
            this.txtNumberFrom = new System.Windows.Forms.NumericUpDown();
            this.UcList1 = new UCList();
            this.UcPane1 = new UcFilterPanelNew();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbNumber
            // 
            this.cmbNumber.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNumber.FormattingEnabled = true;
            this.cmbNumber.Items.AddRange(new object[] {
            "مساوی",
            "بزرگتر از",
            "کوچکتر از",
            "مابین",
            "لیست"});
            this.cmbNumber.Location = new System.Drawing.Point(402, 35);
            this.cmbNumber.Name = "cmbNumber";
            this.cmbNumber.Size = new System.Drawing.Size(121, 28);
            this.cmbNumber.TabIndex = 1;
            this.cmbNumber.SelectedIndexChanged += new System.EventHandler(this.CMBNumber_SelectedIndexChanged);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Label1.Location = new System.Drawing.Point(272, 38);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(15, 20);
            this.Label1.TabIndex = 6;
            this.Label1.Text = "و";
            // 
            // txtNumberTo
            // 
            this.txtNumberTo.Location = new System.Drawing.Point(167, 36);
            this.txtNumberTo.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            this.txtNumberTo.Name = "txtNumberTo";
            this.txtNumberTo.Size = new System.Drawing.Size(91, 27);
            this.txtNumberTo.TabIndex = 5;
            this.txtNumberTo.ValueChanged += new System.EventHandler(this.txtNumberFrom_ValueChanged);
            // 
            // txtNumberFrom
            // 
            this.txtNumberFrom.Location = new System.Drawing.Point(296, 36);
            this.txtNumberFrom.Maximum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            0});
            this.txtNumberFrom.Name = "txtNumberFrom";
            this.txtNumberFrom.Size = new System.Drawing.Size(91, 27);
            this.txtNumberFrom.TabIndex = 4;
            this.txtNumberFrom.ValueChanged += new System.EventHandler(this.txtNumberFrom_ValueChanged);
            // 
            // UcList1
            // 
            this.UcList1.ContextGuid = null;
            this.UcList1.Location = new System.Drawing.Point(16, 35);
            this.UcList1.Name = "UcList1";
            this.UcList1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcList1.Size = new System.Drawing.Size(371, 28);
            this.UcList1.TabIndex = 7;
            this.UcList1.Text = "";
            // 
            // UcPane1
            // 
            this.UcPane1.BackColor = System.Drawing.Color.Transparent;
            this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UcPane1.Expand = true;
            this.UcPane1.ExpandeHeight = 0;
            this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(539, 72);
            this.UcPane1.TabIndex = 0;
            this.UcPane1.Title1 = "[شماره سند]";
            this.UcPane1.Title2 = "عنوان 2";
            // 
            // UcNumberNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.UcList1);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.txtNumberTo);
            this.Controls.Add(this.txtNumberFrom);
            this.Controls.Add(this.cmbNumber);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcNumberNew";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(539, 72);
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNumberFrom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Wired to both numeric boxes, so a change to either bound refreshes the title.
        /// </summary>
        private void txtNumberFrom_ValueChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        /// <summary>
        /// Shows the list editor only in List mode, and the separator label and second box only in
        /// Between mode. Then it refreshes the title for the new mode.
        /// </summary>
        private void CMBNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbNumber.SelectedIndex == (int)ENNumberSelectionType.List)
                    UcList1.Visible = true;
                else
                    UcList1.Visible = false;

                if (cmbNumber.SelectedIndex == (int)ENNumberSelectionType.Between)
                {
                    this.Label1.Visible = true;
                    this.txtNumberTo.Visible = true;
                }
                else
                {
                    this.Label1.Visible = false;
                    this.txtNumberTo.Visible = false; 
                }
                RefreshTitle();
            }
            catch (Exception ex_1)
            {
                Serilog.Log.Error(ex_1, "");
            }
        }

    
    }
}
