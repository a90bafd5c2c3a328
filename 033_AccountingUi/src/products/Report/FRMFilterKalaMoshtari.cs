/*
 * Collects the filter values for a goods-and-account report, then opens the result form with them.
 * The constructor passes the shared context GUID to every filter control. Load copies the
 * per-context display settings onto the context-menu check marks, and Redraw then shows the
 * matching filter controls and stacks them vertically. The menu toggles and the resize events of
 * each filter control call Redraw again, and the save item writes the check marks back into the
 * same settings object. The report button builds a KardexFilter from all nine controls and hands
 * it to FRMKalaMoshtarit.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using AccountingDal.Access.Interfaces;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.Report
{
    /// <summary>
    /// Each event handler in this form catches and logs its own exceptions through Serilog with an
    /// empty message, so a failure never reaches the WinForms message loop and the form stays open.
    /// </summary>
    [DesignerGenerated()]
    public class FRMFilterKalaMoshtari : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Set by the first Dispose call; it makes later calls return early and is folded into
        /// IsDisposed.
        /// </summary>
        bool _isDisposed;
        internal AccountingUi.Report.UC.UCPRDGroup UcprdGroup;
        internal AccountingUi.Report.UC.UCHesab UcHesab;
        internal AccountingUi.Report.UC.UCUser UcUser;
        internal AccountingUi.Report.UC.UCDate UcDate1;
        internal AccountingUi.Report.UC.UCProduct UcProduct;
        internal AccountingUi.Report.UC.UCDescription UcDescription;
        /// <summary>
        /// The serial filter reuses the description control type, so its text is read through its
        /// Description property.
        /// </summary>
        internal AccountingUi.Report.UC.UCDescription UcSerial;
        internal AccountingUi.Report.UC.UCPrice UcPrice;
        internal AccountingUi.Report.UC.UCDepot UcDepot;
        internal ContextMenuStrip ContextMenuStrip1;
        internal ToolStripMenuItem CMAProducts;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem CMASave;
        internal ToolStripMenuItem CMAprdGroup;
        internal ToolStripMenuItem CMADescription;
        internal ToolStripMenuItem CMASerial;
        internal ToolStripMenuItem CMADepot;
        internal ToolStripMenuItem CMADate;
        internal ToolStripMenuItem CMAUser;
        internal ToolStripMenuItem CMAPrice;
        internal ToolStripMenuItem CMAHesab;
        internal Panel Panel1;
        internal ButtonX BTNGozaresh;

        internal Label Label1;
        /// <summary>
        /// Blinks the right-click hint label; Load lowers its interval to one second.
        /// </summary>
        internal Timer Timer1;
        internal PanelEx PanelEx1;
        private IContainer components;

        private IMenuAccess _access;

        /// <summary>
        /// Only the constructor sets this; the same object is passed to UcHesab, UcProduct and the
        /// report form.
        /// </summary>
        public IMenuAccess Access
        {
            get => _access;
            private set => _access = value;
        }

        public FRMFilterKalaMoshtari(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            // If any step throws, the exception is logged and the form is still built, with the
            // remaining controls left without a context GUID.
            try
            {
                // This call is required by the designer.
                InitializeComponent();

                // Add any initialization after the InitializeComponent() call

                Access = menu;
                // Every filter control gets the same context GUID, but only UcHesab and UcProduct
                // also receive the menu access object.
                UcprdGroup.ContextGuid = contextGuid;
                UcHesab.ContextGuid = contextGuid;
                UcHesab.Access = menu;
                UcUser.ContextGuid = contextGuid;
                UcDate1.ContextGuid = contextGuid;
                UcProduct.ContextGuid = contextGuid;
                UcProduct.Access = menu;
                UcDescription.ContextGuid = contextGuid;
                UcSerial.ContextGuid = contextGuid;
                UcPrice.ContextGuid = contextGuid;
                UcDepot.ContextGuid = contextGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Declared async void as an event handler, so an exception after the await is caught only
        /// by the catch block below.
        /// </summary>
        public async void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                // The filter is built from every control, whether it is shown or hidden. A hidden
                // control still contributes its current value, such as the designer defaults of 0
                // and the upper bound for the price range. FactorType and CountForDisplay are left
                // null.
                var filter = new KardexFilter
                {
                    TafsilGuid = UcHesab.HGuid,
                    PrdGuid = UcProduct.GetProductGuid(),
                    DepotGuid = UcDepot.DepotGuid,
                    FactorType = null,
                    PrdGroupGuid = UcprdGroup.GroupGuid,
                    Description = UcDescription.Description,
                    UserGuid = UcUser.CashierGuid,
                    Serial = UcSerial.Description,
                    Date1 = UcDate1.Date1,
                    Date2 = UcDate1.Date2,
                    UnitPrice1 = UcPrice.Price1,
                    UnitPrice2 = UcPrice.Price2
                   
                    ,CountForDisplay = null
                };

                // The report form gets the same context GUID and access object as this one, so
                // both forms read the same per-context settings.
                var f = new FRMKalaMoshtarit(ContextGuid, filter, Access);
                FormCustom.Utilities.CheckVisibility(this, "BTNGozaresh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\Report\\Kala&Moshtari\\FRMFilterKalaMoshtari.cs");
                // The report form is shown with this form as its owner, and the handler waits for
                // it before the try block ends.
                await f.ShowAsync(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// KeyPreview is on, so this handler sees key presses before the focused filter control
        /// does.
        /// </summary>
        public void FRMFilterKalaMoshtari_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Any function key first switches the date filter on if it is off. PerformClick
                // goes through CheckOnClick, so the item becomes checked and CMADate_Click shows
                // UcDate1. F5 therefore shows the date filter and also runs the report.
                if ((e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12) && !CMADate.Checked)
                {
                    CMADate.PerformClick();
                }

                if (e.KeyCode == Keys.Escape)
                {
                    // Escape closes the form and returns before the date control handles the key.
                    Close();
                    DialogResult = DialogResult.Cancel;
                    return;
                }

                if (e.KeyCode == Keys.F5)
                {
                    BTNGozaresh.PerformClick();
                    return;
                }

                // All other keys go to the date control, and the layout is then recomputed in case
                // the key changed its size.
                UcDate1.GotoMonth(e);

                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void FRMFilterKalaMoshtari_Load(object sender, EventArgs e)
        {
            try
            {
                // This overrides the designer interval of 3000, so the hint label changes color
                // every second.
                Timer1.Interval = 1000;

                UcDate1.EnableLast30 = false;

                // Each check mark is set from the stored setting only when they differ. The
                // settings object is fetched again on every read, and Redraw below applies all
                // nine flags at once.
                if (CMADate.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDate)
                    CMADate.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDate;

                if (CMAProducts.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProduct)
                    CMAProducts.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProduct;

                if (CMAprdGroup.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProductGroup)
                    CMAprdGroup.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProductGroup;

                if (CMAHesab.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayHesab)
                    CMAHesab.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayHesab;

                if (CMAPrice.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayPrice)
                    CMAPrice.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayPrice;

                if (CMAUser.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayUser)
                    CMAUser.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayUser;

                if (CMADepot.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDepot)
                    CMADepot.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDepot;

                if (CMASerial.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplaySerial)
                    CMASerial.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplaySerial;

                if (CMADescription.Checked != EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDescription)
                    CMADescription.Checked = EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDescription;

                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }


        /// <summary>
        /// Makes each filter control's visibility match its menu check mark. It then stacks the
        /// visible controls top to bottom in a fixed order and sizes and vertically centers the
        /// form to fit them.
        /// </summary>
        private void Redraw()
        {
            try
            {
                // Visibility is assigned only when it differs from the check mark, so controls
                // that are already correct are left untouched.
                if (UcDate1.Visible != CMADate.Checked)
                {
                    UcDate1.Visible = CMADate.Checked;
                }

                if (UcProduct.Visible != CMAProducts.Checked)
                {
                    UcProduct.Visible = CMAProducts.Checked;
                }

                if (UcprdGroup.Visible != CMAprdGroup.Checked)
                {
                    UcprdGroup.Visible = CMAprdGroup.Checked;
                }

                if (UcHesab.Visible != CMAHesab.Checked)
                {
                    UcHesab.Visible = CMAHesab.Checked;
                }

                if (UcPrice.Visible != CMAPrice.Checked)
                {
                    UcPrice.Visible = CMAPrice.Checked;
                }

                if (UcUser.Visible != CMAUser.Checked)
                {
                    UcUser.Visible = CMAUser.Checked;
                }

                if (UcDepot.Visible != CMADepot.Checked)
                {
                    UcDepot.Visible = CMADepot.Checked;
                }

                if (UcSerial.Visible != CMASerial.Checked)
                {
                    UcSerial.Visible = CMASerial.Checked;
                }

                if (UcDescription.Visible != CMADescription.Checked)
                {
                    UcDescription.Visible = CMADescription.Checked;
                }



                // Layout starts 6 pixels from the top, below the hint label, and leaves a 6-pixel
                // gap after each visible control. The stacking order here is independent of the
                // designer locations.
                var top = 6;

                top += Label1.Height;

                if (UcDate1.Visible)
                {
                    // UcProduct's width and left edge are the column reference, so every other
                    // control copies them and UcProduct only has its Top changed.
                    UcDate1.Width = UcProduct.Width;
                    UcDate1.Left = UcProduct.Left;
                    UcDate1.Top = top;
                    top += UcDate1.Height + 6;
                }

                if (UcProduct.Visible)
                {
                    UcProduct.Top = top;
                    top += UcProduct.Height + 6;
                }

                if (UcprdGroup.Visible)
                {
                    UcprdGroup.Width = UcProduct.Width;
                    UcprdGroup.Left = UcProduct.Left;
                    UcprdGroup.Top = top;
                    top += UcprdGroup.Height + 6;
                }

                if (UcHesab.Visible)
                {
                    UcHesab.Width = UcProduct.Width;
                    UcHesab.Left = UcProduct.Left;
                    UcHesab.Top = top;
                    top += UcHesab.Height + 6;
                }

                if (UcPrice.Visible)
                {
                    UcPrice.Width = UcProduct.Width;
                    UcPrice.Left = UcProduct.Left;
                    UcPrice.Top = top;
                    top += UcPrice.Height + 6;
                }

                if (UcUser.Visible)
                {
                    UcUser.Width = UcProduct.Width;
                    UcUser.Left = UcProduct.Left;
                    UcUser.Top = top;
                    top += UcUser.Height + 6;
                }

                if (UcDepot.Visible)
                {
                    UcDepot.Width = UcProduct.Width;
                    UcDepot.Left = UcProduct.Left;
                    UcDepot.Top = top;
                    top += UcDepot.Height + 6;
                }

                if (UcSerial.Visible)
                {
                    UcSerial.Width = UcProduct.Width;
                    UcSerial.Left = UcProduct.Left;
                    UcSerial.Top = top;
                    top += UcSerial.Height + 6;
                }

                if (UcDescription.Visible)
                {
                    UcDescription.Width = UcProduct.Width;
                    UcDescription.Left = UcProduct.Left;
                    UcDescription.Top = top;
                    top += UcDescription.Height + 6;
                }

                // Worked example with only date (181) and product (59) visible: the label brings
                // the start to 29, the date sits at 29, the product at 216, and Panel1 at 281.
                // Adding the panel's 41 and a 40-pixel margin gives a form height of 362.
                Panel1.Top = top;
                top += Panel1.Height;
                top += 40;

                Height = top;

                AutoScroll = true;

                // The form is centered vertically on the primary screen using the new height. With
                // a 1080-pixel screen and a height of 362, Top becomes 540 − 181 = 359. The
                // horizontal position is left unchanged.
                Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2d - top / 2d);

                Refresh();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        /// <summary>
        /// Writes the nine check marks into the settings object that GetSetting returns for this
        /// context, which is the object Load reads from. It then shows a right-aligned confirmation
        /// message. Whether the values are stored beyond that object depends on the settings layer.
        /// </summary>
        public void CMASave_Click(object sender, EventArgs e)
        {
            try
            {
                //ذخیره تنظیمات فرم

                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDate = CMADate.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProduct = CMAProducts.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProductGroup = CMAprdGroup.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayHesab = CMAHesab.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayPrice = CMAPrice.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayUser = CMAUser.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDepot = CMADepot.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplaySerial = CMASerial.Checked;
                EntityCache.Business.LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDescription = CMADescription.Checked;
                MessageBox.Show("تنظیمات با موفقیت ثبت شد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Every filter control's Resize event is wired to this handler, so a control that changes
        /// height, such as when it collapses, re-stacks the whole form.
        /// </summary>
        public void UcDescription_Resize(object sender, EventArgs e)
        {
            try
            {
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// CheckOnClick has already toggled Checked when this runs. The visibility is set here
        /// directly, and Redraw then lays the controls out again.
        /// </summary>
        public void CMADate_Click(object sender, EventArgs e)
        {
            try
            {
                UcDate1.Visible = CMADate.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMAProducts_Click(object sender, EventArgs e)
        {
            try
            {
                UcProduct.Visible = CMAProducts.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMAprdGroup_Click(object sender, EventArgs e)
        {
            try
            {
                UcprdGroup.Visible = CMAprdGroup.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMAHesab_Click(object sender, EventArgs e)
        {
            try
            {
                UcHesab.Visible = CMAHesab.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMAPrice_Click(object sender, EventArgs e)
        {
            try
            {
                UcPrice.Visible = CMAPrice.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMASerial_Click(object sender, EventArgs e)
        {

            try
            {
                UcSerial.Visible = CMASerial.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMAUser_Click(object sender, EventArgs e)
        {

            try
            {
                UcUser.Visible = CMAUser.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMADepot_Click(object sender, EventArgs e)
        {

            try
            {
                UcDepot.Visible = CMADepot.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMADescription_Click(object sender, EventArgs e)
        {

            try
            {
                UcDescription.Visible = CMADescription.Checked;
                Redraw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Toggles the hint label between red and black. Any color other than black, including the
        /// designer's starting red, switches to black, so the first tick turns the label black.
        /// </summary>
        public void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Label1.ForeColor == System.Drawing.Color.Black)
                {
                    Label1.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    Label1.ForeColor = System.Drawing.Color.Black;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }



        /// <summary>
        /// The form disposes itself as soon as it closes; the guard in Dispose makes a later
        /// Dispose call from the framework return early.
        /// </summary>
        private void FRMFilterKalaMoshtari_FormClosed(Object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// This hides the base property with new, so callers only see the combined flag when they
        /// hold a reference typed as this form.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            // The flag is set before anything is disposed, so a nested or repeated call during
            // disposal returns immediately.
            if (_isDisposed) return;
            _isDisposed = true;
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires their events. Every control and the form share
        /// ContextMenuStrip1, so right-clicking anywhere opens the filter toggles. Every filter
        /// control's Resize event points to UcDescription_Resize, all menu toggles use
        /// CheckOnClick, and KeyPreview is on so the form's KeyDown sees keys first. The designer
        /// positions are overwritten by Redraw during Load.
        /// </summary>
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.UcprdGroup = new AccountingUi.Report.UC.UCPRDGroup();
            this.ContextMenuStrip1 = new ContextMenuStrip(this.components);
            this.CMADate = new ToolStripMenuItem();
            this.CMAProducts = new ToolStripMenuItem();
            this.CMAprdGroup = new ToolStripMenuItem();
            this.CMAHesab = new ToolStripMenuItem();
            this.CMAPrice = new ToolStripMenuItem();
            this.CMASerial = new ToolStripMenuItem();
            this.CMAUser = new ToolStripMenuItem();
            this.CMADepot = new ToolStripMenuItem();
            this.CMADescription = new ToolStripMenuItem();
            this.ToolStripSeparator1 = new ToolStripSeparator();
            this.CMASave = new ToolStripMenuItem();
            this.UcHesab = new AccountingUi.Report.UC.UCHesab();
            this.UcUser = new AccountingUi.Report.UC.UCUser();
            this.UcDate1 = new AccountingUi.Report.UC.UCDate();
            this.UcProduct = new AccountingUi.Report.UC.UCProduct();
            this.UcDescription = new AccountingUi.Report.UC.UCDescription();
            this.UcSerial = new AccountingUi.Report.UC.UCDescription();
            this.UcPrice = new AccountingUi.Report.UC.UCPrice();
            this.UcDepot = new AccountingUi.Report.UC.UCDepot();
            this.Panel1 = new Panel();
            this.BTNGozaresh = new ButtonX();
            this.Label1 = new Label();
            this.Timer1 = new Timer(this.components);
            this.PanelEx1 = new PanelEx();
            this.ContextMenuStrip1.SuspendLayout();
            this.Panel1.SuspendLayout();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // UcprdGroup
            // 
            this.UcprdGroup.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcprdGroup.Enable = true;
            this.UcprdGroup.Location = new System.Drawing.Point(10, 67);
            this.UcprdGroup.Name = "UcprdGroup";
            this.UcprdGroup.RightToLeft = RightToLeft.Yes;
            this.UcprdGroup.Size = new System.Drawing.Size(598, 62);
            this.UcprdGroup.TabIndex = 0;
            this.UcprdGroup.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // ContextMenuStrip1
            // 
            this.ContextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.CMADate,
            this.CMAProducts,
            this.CMAprdGroup,
            this.CMAHesab,
            this.CMAPrice,
            this.CMASerial,
            this.CMAUser,
            this.CMADepot,
            this.CMADescription,
            this.ToolStripSeparator1,
            this.CMASave});
            this.ContextMenuStrip1.Name = "ContextMenuStrip1";
            this.ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            this.ContextMenuStrip1.Size = new System.Drawing.Size(170, 230);
            // 
            // CMADate
            // 
            this.CMADate.CheckOnClick = true;
            this.CMADate.Name = "CMADate";
            this.CMADate.Size = new System.Drawing.Size(169, 22);
            this.CMADate.Text = "نمایش تاریخ";
            this.CMADate.Click += new EventHandler(this.CMADate_Click);
            // 
            // CMAProducts
            // 
            this.CMAProducts.CheckOnClick = true;
            this.CMAProducts.Name = "CMAProducts";
            this.CMAProducts.Size = new System.Drawing.Size(169, 22);
            this.CMAProducts.Text = "نمایش کالا";
            this.CMAProducts.Click += new EventHandler(this.CMAProducts_Click);
            // 
            // CMAprdGroup
            // 
            this.CMAprdGroup.CheckOnClick = true;
            this.CMAprdGroup.Name = "CMAprdGroup";
            this.CMAprdGroup.Size = new System.Drawing.Size(169, 22);
            this.CMAprdGroup.Text = "نمایش گروه کالا";
            this.CMAprdGroup.Click += new EventHandler(this.CMAprdGroup_Click);
            // 
            // CMAHesab
            // 
            this.CMAHesab.CheckOnClick = true;
            this.CMAHesab.Name = "CMAHesab";
            this.CMAHesab.Size = new System.Drawing.Size(169, 22);
            this.CMAHesab.Text = "نمایش طرف حساب";
            this.CMAHesab.Click += new EventHandler(this.CMAHesab_Click);
            // 
            // CMAPrice
            // 
            this.CMAPrice.CheckOnClick = true;
            this.CMAPrice.Name = "CMAPrice";
            this.CMAPrice.Size = new System.Drawing.Size(169, 22);
            this.CMAPrice.Text = "نمایش مبلغ";
            this.CMAPrice.Click += new EventHandler(this.CMAPrice_Click);
            // 
            // CMASerial
            // 
            this.CMASerial.CheckOnClick = true;
            this.CMASerial.Name = "CMASerial";
            this.CMASerial.Size = new System.Drawing.Size(169, 22);
            this.CMASerial.Text = "نمایش سریال";
            this.CMASerial.Click += new EventHandler(this.CMASerial_Click);
            // 
            // CMAUser
            // 
            this.CMAUser.CheckOnClick = true;
            this.CMAUser.Name = "CMAUser";
            this.CMAUser.Size = new System.Drawing.Size(169, 22);
            this.CMAUser.Text = "نمایش کاربر";
            this.CMAUser.Click += new EventHandler(this.CMAUser_Click);
            // 
            // CMADepot
            // 
            this.CMADepot.CheckOnClick = true;
            this.CMADepot.Name = "CMADepot";
            this.CMADepot.Size = new System.Drawing.Size(169, 22);
            this.CMADepot.Text = "نمایش انبار";
            this.CMADepot.Click += new EventHandler(this.CMADepot_Click);
            // 
            // CMADescription
            // 
            this.CMADescription.CheckOnClick = true;
            this.CMADescription.Name = "CMADescription";
            this.CMADescription.Size = new System.Drawing.Size(169, 22);
            this.CMADescription.Text = "نمایش شرح سطر";
            this.CMADescription.Click += new EventHandler(this.CMADescription_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(166, 6);
            // 
            // CMASave
            // 
            this.CMASave.Name = "CMASave";
            this.CMASave.Size = new System.Drawing.Size(169, 22);
            this.CMASave.Text = "ذخیره تنظیمات فرم";
            this.CMASave.Click += new EventHandler(this.CMASave_Click);
            // 
            // UcHesab
            // 
            this.UcHesab.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcHesab.EnalbleControl = true;
            this.UcHesab.HeaderText = "طرف حساب";
            this.UcHesab.HGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.UcHesab.HType = 1;
            this.UcHesab.Location = new System.Drawing.Point(10, 99);
            this.UcHesab.Name = "UcHesab";
            this.UcHesab.RightToLeft = RightToLeft.Yes;
            this.UcHesab.Size = new System.Drawing.Size(598, 115);
            this.UcHesab.TabIndex = 1;
            this.UcHesab.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // UcUser
            // 
            this.UcUser.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcUser.Location = new System.Drawing.Point(10, 163);
            this.UcUser.Name = "UcUser";
            this.UcUser.RightToLeft = RightToLeft.Yes;
            this.UcUser.Size = new System.Drawing.Size(598, 62);
            this.UcUser.TabIndex = 2;
            this.UcUser.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // UcDate1
            // 
            this.UcDate1.AllowCollapse = true;
            this.UcDate1.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcDate1.Date1 = new DateTime(2021, 3, 18, 0, 0, 0, 0);
            this.UcDate1.Date2 = new DateTime(2021, 3, 18, 23, 59, 59, 0);
            this.UcDate1.Enable = true;
            this.UcDate1.EnableLast30 = true;
            this.UcDate1.Location = new System.Drawing.Point(10, 195);
            this.UcDate1.Name = "UcDate1";
            this.UcDate1.RightToLeft = RightToLeft.Yes;
            this.UcDate1.SanadType = 0;
            this.UcDate1.SelectionType = GardeshHesab.AlwaysOpenDoreh;
            this.UcDate1.Size = new System.Drawing.Size(598, 181);
            this.UcDate1.TabIndex = 3;
            this.UcDate1.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // UcProduct
            // 
            this.UcProduct.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcProduct.Enable = true;
            this.UcProduct.Location = new System.Drawing.Point(10, 35);
            this.UcProduct.Name = "UcProduct";
            this.UcProduct.RightToLeft = RightToLeft.Yes;
            this.UcProduct.Size = new System.Drawing.Size(598, 59);
            this.UcProduct.TabIndex = 4;
            this.UcProduct.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // UcDescription
            // 
            this.UcDescription.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcDescription.Description = null;
            this.UcDescription.Enable = true;
            this.UcDescription.Location = new System.Drawing.Point(10, 291);
            this.UcDescription.Name = "UcDescription";
            this.UcDescription.RightToLeft = RightToLeft.Yes;
            this.UcDescription.SearchType = AccountingUi.Report.UC.ENStringSearchPosition.Contain;
            this.UcDescription.Size = new System.Drawing.Size(598, 59);
            this.UcDescription.TabIndex = 5;
            this.UcDescription.Title = "شرح سطر";
            this.UcDescription.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // UcSerial
            // 
            this.UcSerial.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcSerial.Description = null;
            this.UcSerial.Enable = true;
            this.UcSerial.Location = new System.Drawing.Point(10, 259);
            this.UcSerial.Name = "UcSerial";
            this.UcSerial.RightToLeft = RightToLeft.Yes;
            this.UcSerial.SearchType = AccountingUi.Report.UC.ENStringSearchPosition.Contain;
            this.UcSerial.Size = new System.Drawing.Size(598, 59);
            this.UcSerial.TabIndex = 6;
            this.UcSerial.Title = "سریال";
            this.UcSerial.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // UcPrice
            // 
            this.UcPrice.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcPrice.Enable = true;
            this.UcPrice.HeaderText = "مبلغ";
            this.UcPrice.Location = new System.Drawing.Point(10, 131);
            this.UcPrice.Name = "UcPrice";
            this.UcPrice.Price1 = 0M;
            this.UcPrice.Price2 = 9999999999999M;
            this.UcPrice.RightToLeft = RightToLeft.Yes;
            this.UcPrice.SearchType = AccountingUi.Report.UC.ENNumberSelectionType.MoreThan;
            this.UcPrice.Size = new System.Drawing.Size(598, 61);
            this.UcPrice.TabIndex = 7;
            this.UcPrice.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // UcDepot
            // 
            this.UcDepot.ContextMenuStrip = this.ContextMenuStrip1;
            this.UcDepot.Enable = true;
            this.UcDepot.Location = new System.Drawing.Point(10, 227);
            this.UcDepot.Name = "UcDepot";
            this.UcDepot.RightToLeft = RightToLeft.Yes;
            this.UcDepot.Size = new System.Drawing.Size(598, 63);
            this.UcDepot.TabIndex = 9;
            this.UcDepot.Resize += new EventHandler(this.UcDescription_Resize);
            // 
            // Panel1
            // 
            this.Panel1.ContextMenuStrip = this.ContextMenuStrip1;
            this.Panel1.Controls.Add(this.BTNGozaresh);
            this.Panel1.Location = new System.Drawing.Point(10, 384);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(595, 41);
            this.Panel1.TabIndex = 11;
            // 
            // BTNGozaresh
            // 
            this.BTNGozaresh.AccessibleRole = AccessibleRole.PushButton;
            this.BTNGozaresh.ContextMenuStrip = this.ContextMenuStrip1;
            this.BTNGozaresh.Location = new System.Drawing.Point(3, 3);
            this.BTNGozaresh.Name = "BTNGozaresh";
            this.BTNGozaresh.Size = new System.Drawing.Size(589, 37);
            this.BTNGozaresh.TabIndex = 0;
            this.BTNGozaresh.Text = "تهیه گزارش";
            this.BTNGozaresh.Click += new EventHandler(this.BTNGozaresh_Click);
            // 
            // Label1
            // 
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            this.Label1.ForeColor = System.Drawing.Color.Red;
            this.Label1.Location = new System.Drawing.Point(12, 6);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(516, 23);
            this.Label1.TabIndex = 12;
            this.Label1.Text = "جهت دسترسی به پارامترهای بیشتر راست کلیک کنید ...";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Timer1
            // 
            this.Timer1.Enabled = true;
            this.Timer1.Interval = 3000;
            this.Timer1.Tick += new EventHandler(this.Timer1_Tick);
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.Label1);
            this.PanelEx1.Controls.Add(this.Panel1);
            this.PanelEx1.Controls.Add(this.UcProduct);
            this.PanelEx1.Controls.Add(this.UcprdGroup);
            this.PanelEx1.Controls.Add(this.UcDescription);
            this.PanelEx1.Controls.Add(this.UcHesab);
            this.PanelEx1.Controls.Add(this.UcSerial);
            this.PanelEx1.Controls.Add(this.UcPrice);
            this.PanelEx1.Controls.Add(this.UcDepot);
            this.PanelEx1.Controls.Add(this.UcUser);
            this.PanelEx1.Controls.Add(this.UcDate1);
            this.PanelEx1.Dock = DockStyle.Fill;
            this.PanelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(617, 437);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.BorderWidth = 5;
            this.PanelEx1.Style.CornerDiameter = 10;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 13;
            // 
            // FRMFilterKalaMoshtari
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(617, 437);
            this.ContextMenuStrip = this.ContextMenuStrip1;
            this.Controls.Add(this.PanelEx1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMFilterKalaMoshtari";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "گزارش کالا و طرف حساب";
            this.FormClosed += new FormClosedEventHandler(this.FRMFilterKalaMoshtari_FormClosed);
            this.Load += new EventHandler(this.FRMFilterKalaMoshtari_Load);
            this.KeyDown += new KeyEventHandler(this.FRMFilterKalaMoshtari_KeyDown);
            this.ContextMenuStrip1.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
