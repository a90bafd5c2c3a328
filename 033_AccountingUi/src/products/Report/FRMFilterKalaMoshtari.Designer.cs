using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.UC;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Products.Report
{
    [DesignerGenerated()]
    public class FRMFilterKalaMoshtari : AccountingBaseForm
    {
        private bool _isDisposed;
        internal UCPRDGroup UcprdGroup;
        internal UCHesab UcHesab;
        internal UCUser UcUser;
        internal UCDate UcDate1;
        internal UCProduct UcProduct;
        internal UCDescription UcDescription;
        internal UCDescription UcSerial;
        internal UCPrice UcPrice;
        internal UCDepot UcDepot;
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
        internal Timer Timer1;
        internal PanelEx PanelEx1;
        private IContainer components;

        public IMenuAccess Access { get; private set; }

        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// اجرا می کند Redraw کنترل های فرم را 
        /// </summary>
        private void Redraw()
        {
            try
            {
                if (UcDate1.Visible != CMADate.Checked)
                    UcDate1.Visible = CMADate.Checked;

                if (UcProduct.Visible != CMAProducts.Checked)
                    UcProduct.Visible = CMAProducts.Checked;

                if (UcprdGroup.Visible != CMAprdGroup.Checked)
                    UcprdGroup.Visible = CMAprdGroup.Checked;

                if (UcHesab.Visible != CMAHesab.Checked)
                    UcHesab.Visible = CMAHesab.Checked;

                if (UcPrice.Visible != CMAPrice.Checked)
                    UcPrice.Visible = CMAPrice.Checked;

                if (UcUser.Visible != CMAUser.Checked)
                    UcUser.Visible = CMAUser.Checked;

                if (UcDepot.Visible != CMADepot.Checked)
                    UcDepot.Visible = CMADepot.Checked;

                if (UcSerial.Visible != CMASerial.Checked)
                    UcSerial.Visible = CMASerial.Checked;

                if (UcDescription.Visible != CMADescription.Checked)
                    UcDescription.Visible = CMADescription.Checked;

                int Controlheight = 6;
                Controlheight += Label1.Height;

                if (UcDate1.Visible)
                {
                    UcDate1.Width = UcProduct.Width;
                    UcDate1.Left = UcProduct.Left;
                    UcDate1.Top = Controlheight;
                    Controlheight = Controlheight + UcDate1.Height + 6;
                }

                if (UcProduct.Visible)
                {
                    UcProduct.Top = Controlheight;
                    Controlheight = Controlheight + UcProduct.Height + 6;
                }

                if (UcprdGroup.Visible)
                {
                    UcprdGroup.Width = UcProduct.Width;
                    UcprdGroup.Left = UcProduct.Left;
                    UcprdGroup.Top = Controlheight;
                    Controlheight = Controlheight + UcprdGroup.Height + 6;
                }

                if (UcHesab.Visible)
                {
                    UcHesab.Width = UcProduct.Width;
                    UcHesab.Left = UcProduct.Left;
                    UcHesab.Top = Controlheight;
                    Controlheight = Controlheight + UcHesab.Height + 6;
                }

                if (UcPrice.Visible)
                {
                    UcPrice.Width = UcProduct.Width;
                    UcPrice.Left = UcProduct.Left;
                    UcPrice.Top = Controlheight;
                    Controlheight = Controlheight + UcPrice.Height + 6;
                }

                if (UcUser.Visible)
                {
                    UcUser.Width = UcProduct.Width;
                    UcUser.Left = UcProduct.Left;
                    UcUser.Top = Controlheight;
                    Controlheight = Controlheight + UcUser.Height + 6;
                }

                if (UcDepot.Visible)
                {
                    UcDepot.Width = UcProduct.Width;
                    UcDepot.Left = UcProduct.Left;
                    UcDepot.Top = Controlheight;
                    Controlheight = Controlheight + UcDepot.Height + 6;
                }

                if (UcSerial.Visible)
                {
                    UcSerial.Width = UcProduct.Width;
                    UcSerial.Left = UcProduct.Left;
                    UcSerial.Top = Controlheight;
                    Controlheight = Controlheight + UcSerial.Height + 6;
                }

                if (UcDescription.Visible)
                {
                    UcDescription.Width = UcProduct.Width;
                    UcDescription.Left = UcProduct.Left;
                    UcDescription.Top = Controlheight;
                    Controlheight = Controlheight + UcDescription.Height + 6;
                }

                Panel1.Top = Controlheight;
                Controlheight += Panel1.Height;
                Controlheight += 40;
                Height = Controlheight;
                AutoScroll = true;
                Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2d - Controlheight / 2d);
                Refresh();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Dispose کلیه منابع استفاده شده در فرم
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FRMFilterKalaMoshtari(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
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
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public async void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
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
                    UnitPrice2 = UcPrice.Price2,
                    CountForDisplay = null
                };
                if (UcPrice.Visible && UcPrice.Enable && UcPrice.Price1 == UcPrice.Price2)
                    filter.UnitPrice1Type = filter.UnitPrice2Type = ENNumberSelectionType.Equal;
                var report = new FRMKalaMoshtarit(ContextGuid, filter, Access);
                FormCustom.Utilities.CheckVisibility(this);
                await report.ShowAsync(this);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void FRMFilterKalaMoshtari_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if ((int)e.KeyCode >= 112 & (int)e.KeyCode <= 123 && !CMADate.Checked)
                    CMADate.PerformClick();
                if (e.KeyCode == Keys.Escape)
                {
                    Close();
                    DialogResult = DialogResult.Cancel;
                    return;
                }
                else if (e.KeyCode == Keys.F5)
                {
                    BTNGozaresh.PerformClick();
                    return;
                }
                UcDate1.GotoMonth(e);
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void FRMFilterKalaMoshtari_Load(object sender, EventArgs e)
        {
            try
            {
                Timer1.Interval = 1000;
                UcDate1.EnableLast30 = false;
                if (CMADate.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDate)
                    CMADate.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDate;
                if (CMAProducts.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProduct)
                    CMAProducts.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProduct;
                if (CMAprdGroup.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProductGroup
                )
                    CMAprdGroup.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayProductGroup;
                if (CMAHesab.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayHesab)
                    CMAHesab.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayHesab;
                if (CMAPrice.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayPrice)
                    CMAPrice.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayPrice;
                if (CMAUser.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayUser)
                    CMAUser.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayUser;
                if (CMADepot.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDepot)
                    CMADepot.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDepot;
                if (CMASerial.Checked != LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplaySerial)
                    CMASerial.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplaySerial;
                if (CMADescription.Checked !=
                    LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDescription)
                    CMADescription.Checked =
                        LocalSettingBusiness.GetSetting(ContextGuid).Products.Report.DisplayDescription;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public async void CMASave_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                settings.Products.Report.DisplayDate = CMADate.Checked;
                settings.Products.Report.DisplayProduct = CMAProducts.Checked;
                settings.Products.Report.DisplayProductGroup = CMAprdGroup.Checked;
                settings.Products.Report.DisplayHesab = CMAHesab.Checked;
                settings.Products.Report.DisplayPrice = CMAPrice.Checked;
                settings.Products.Report.DisplayUser = CMAUser.Checked;
                settings.Products.Report.DisplayDepot = CMADepot.Checked;
                settings.Products.Report.DisplaySerial = CMASerial.Checked;
                settings.Products.Report.DisplayDescription = CMADescription.Checked;
                res.AddReturnedValue(await settings.SaveAsync(ContextGuid));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage("تنظیمات با موفقیت ثبت شد".GetTranslate());
            }
        }

        public void UcDescription_Resize(object sender, EventArgs e)
        {
            Redraw();
        }

        public void CMADate_Click(object sender, EventArgs e)
        {
            try
            {
                UcDate1.Visible = CMADate.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMAProducts_Click(object sender, EventArgs e)
        {
            try
            {
                UcProduct.Visible = CMAProducts.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMAprdGroup_Click(object sender, EventArgs e)
        {
            try
            {
                UcprdGroup.Visible = CMAprdGroup.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMAHesab_Click(object sender, EventArgs e)
        {
            try
            {
                UcHesab.Visible = CMAHesab.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMAPrice_Click(object sender, EventArgs e)
        {
            try
            {
                UcPrice.Visible = CMAPrice.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMASerial_Click(object sender, EventArgs e)
        {
            try
            {
                UcSerial.Visible = CMASerial.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMAUser_Click(object sender, EventArgs e)
        {
            try
            {
                UcUser.Visible = CMAUser.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMADepot_Click(object sender, EventArgs e)
        {
            try
            {
                UcDepot.Visible = CMADepot.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void CMADescription_Click(object sender, EventArgs e)
        {
            try
            {
                UcDescription.Visible = CMADescription.Checked;
                Redraw();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        public void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Label1.ForeColor == Color.Black)
                    Label1.ForeColor = Color.Red;
                else
                    Label1.ForeColor = Color.Black;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        private void FRMFilterKalaMoshtari_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            UcprdGroup = new UCPRDGroup();
            ContextMenuStrip1 = new ContextMenuStrip(components);
            CMADate = new ToolStripMenuItem();
            CMAProducts = new ToolStripMenuItem();
            CMAprdGroup = new ToolStripMenuItem();
            CMAHesab = new ToolStripMenuItem();
            CMAPrice = new ToolStripMenuItem();
            CMASerial = new ToolStripMenuItem();
            CMAUser = new ToolStripMenuItem();
            CMADepot = new ToolStripMenuItem();
            CMADescription = new ToolStripMenuItem();
            ToolStripSeparator1 = new ToolStripSeparator();
            CMASave = new ToolStripMenuItem();
            UcHesab = new UCHesab();
            UcUser = new UCUser();
            UcDate1 = new UCDate();
            UcProduct = new UCProduct();
            UcDescription = new UCDescription();
            UcSerial = new UCDescription();
            UcPrice = new UCPrice();
            UcDepot = new UCDepot();
            Panel1 = new Panel();
            BTNGozaresh = new ButtonX();
            Label1 = new Label();
            Timer1 = new Timer(components);
            PanelEx1 = new PanelEx();
            ContextMenuStrip1.SuspendLayout();
            Panel1.SuspendLayout();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // UcprdGroup
            // 
            UcprdGroup.ContextGuid = null;
            UcprdGroup.ContextMenuStrip = ContextMenuStrip1;
            UcprdGroup.Enable = true;
            UcprdGroup.Location = new Point(10, 67);
            UcprdGroup.Name = "UcprdGroup";
            UcprdGroup.RightToLeft = RightToLeft.Yes;
            UcprdGroup.Size = new Size(598, 62);
            UcprdGroup.TabIndex = 0;
            UcprdGroup.Resize += UcDescription_Resize;
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[]
            {
                CMADate, CMAProducts, CMAprdGroup, CMAHesab, CMAPrice, CMASerial, CMAUser, CMADepot,
                CMADescription, ToolStripSeparator1, CMASave
            });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            ContextMenuStrip1.Size = new Size(170, 230);
            // 
            // CMADate
            // 
            CMADate.CheckOnClick = true;
            CMADate.Name = "CMADate";
            CMADate.Size = new Size(169, 22);
            CMADate.Text = "نمایش تاریخ";
            CMADate.Click += CMADate_Click;
            // 
            // CMAProducts
            // 
            CMAProducts.CheckOnClick = true;
            CMAProducts.Name = "CMAProducts";
            CMAProducts.Size = new Size(169, 22);
            CMAProducts.Text = "نمایش کالا";
            CMAProducts.Click += CMAProducts_Click;
            // 
            // CMAprdGroup
            // 
            CMAprdGroup.CheckOnClick = true;
            CMAprdGroup.Name = "CMAprdGroup";
            CMAprdGroup.Size = new Size(169, 22);
            CMAprdGroup.Text = "نمایش گروه کالا";
            CMAprdGroup.Click += CMAprdGroup_Click;
            // 
            // CMAHesab
            // 
            CMAHesab.CheckOnClick = true;
            CMAHesab.Name = "CMAHesab";
            CMAHesab.Size = new Size(169, 22);
            CMAHesab.Text = "نمایش طرف حساب";
            CMAHesab.Click += CMAHesab_Click;
            // 
            // CMAPrice
            // 
            CMAPrice.CheckOnClick = true;
            CMAPrice.Name = "CMAPrice";
            CMAPrice.Size = new Size(169, 22);
            CMAPrice.Text = "نمایش مبلغ";
            CMAPrice.Click += CMAPrice_Click;
            // 
            // CMASerial
            // 
            CMASerial.CheckOnClick = true;
            CMASerial.Name = "CMASerial";
            CMASerial.Size = new Size(169, 22);
            CMASerial.Text = "نمایش سریال";
            CMASerial.Click += CMASerial_Click;
            // 
            // CMAUser
            // 
            CMAUser.CheckOnClick = true;
            CMAUser.Name = "CMAUser";
            CMAUser.Size = new Size(169, 22);
            CMAUser.Text = "نمایش کاربر";
            CMAUser.Click += CMAUser_Click;
            // 
            // CMADepot
            // 
            CMADepot.CheckOnClick = true;
            CMADepot.Name = "CMADepot";
            CMADepot.Size = new Size(169, 22);
            CMADepot.Text = "نمایش انبار";
            CMADepot.Click += CMADepot_Click;
            // 
            // CMADescription
            // 
            CMADescription.CheckOnClick = true;
            CMADescription.Name = "CMADescription";
            CMADescription.Size = new Size(169, 22);
            CMADescription.Text = "نمایش شرح سطر";
            CMADescription.Click += CMADescription_Click;
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new Size(166, 6);
            // 
            // CMASave
            // 
            CMASave.Name = "CMASave";
            CMASave.Size = new Size(169, 22);
            CMASave.Text = "ذخیره تنظیمات فرم";
            CMASave.Click += CMASave_Click;
            // 
            // UcHesab
            // 
            UcHesab.Access = null;
            UcHesab.ContextGuid = null;
            UcHesab.ContextMenuStrip = ContextMenuStrip1;
            UcHesab.EnalbleControl = true;
            UcHesab.HeaderText = "[طرف حساب]";
            UcHesab.HGuid = new Guid("00000000-0000-0000-0000-000000000000");
            UcHesab.HType = 1;
            UcHesab.Location = new Point(10, 99);
            UcHesab.Name = "UcHesab";
            UcHesab.RightToLeft = RightToLeft.Yes;
            UcHesab.Size = new Size(598, 115);
            UcHesab.TabIndex = 1;
            UcHesab.Resize += UcDescription_Resize;
            // 
            // UcUser
            // 
            UcUser.ContextGuid = null;
            UcUser.ContextMenuStrip = ContextMenuStrip1;
            UcUser.Enable = true;
            UcUser.Location = new Point(10, 163);
            UcUser.Name = "UcUser";
            UcUser.RightToLeft = RightToLeft.Yes;
            UcUser.Size = new Size(598, 62);
            UcUser.TabIndex = 2;
            UcUser.Resize += UcDescription_Resize;
            // 
            // UcDate1
            // 
            UcDate1.AllowCollapse = true;
            UcDate1.ContextGuid = null;
            UcDate1.ContextMenuStrip = ContextMenuStrip1;
            UcDate1.Date1 = new DateTime(2024, 4, 6, 0, 0, 0, 0);
            UcDate1.Date2 = new DateTime(2024, 4, 6, 23, 59, 59, 0);
            UcDate1.Enable = true;
            UcDate1.EnableDate = true;
            UcDate1.EnableLast30 = true;
            UcDate1.Location = new Point(10, 195);
            UcDate1.Name = "UcDate1";
            UcDate1.RightToLeft = RightToLeft.Yes;
            UcDate1.SanadType = 0;
            UcDate1.SelectionType = GardeshHesab.Today;
            UcDate1.Size = new Size(598, 181);
            UcDate1.TabIndex = 3;
            UcDate1.Resize += UcDescription_Resize;
            // 
            // UcProduct
            // 
            UcProduct.Access = null;
            UcProduct.ContextGuid = null;
            UcProduct.ContextMenuStrip = ContextMenuStrip1;
            UcProduct.Enable = true;
            UcProduct.Location = new Point(10, 35);
            UcProduct.Name = "UcProduct";
            UcProduct.RightToLeft = RightToLeft.Yes;
            UcProduct.Size = new Size(598, 59);
            UcProduct.TabIndex = 4;
            UcProduct.Resize += UcDescription_Resize;
            // 
            // UcDescription
            // 
            UcDescription.ContextGuid = null;
            UcDescription.ContextMenuStrip = ContextMenuStrip1;
            UcDescription.Description = "%%";
            UcDescription.Enable = true;
            UcDescription.Location = new Point(10, 291);
            UcDescription.Name = "UcDescription";
            UcDescription.RightToLeft = RightToLeft.Yes;
            UcDescription.SearchType = ENStringSearchPosition.Contains;
            UcDescription.Size = new Size(598, 59);
            UcDescription.TabIndex = 5;
            UcDescription.Title = "[شرح سطر]";
            UcDescription.Resize += UcDescription_Resize;
            // 
            // UcSerial
            // 
            UcSerial.ContextGuid = null;
            UcSerial.ContextMenuStrip = ContextMenuStrip1;
            UcSerial.Description = "%%";
            UcSerial.Enable = true;
            UcSerial.Location = new Point(10, 259);
            UcSerial.Name = "UcSerial";
            UcSerial.RightToLeft = RightToLeft.Yes;
            UcSerial.SearchType = ENStringSearchPosition.Contains;
            UcSerial.Size = new Size(598, 59);
            UcSerial.TabIndex = 6;
            UcSerial.Title = "[سریال]";
            UcSerial.Resize += UcDescription_Resize;
            // 
            // UcPrice
            // 
            UcPrice.ContextGuid = null;
            UcPrice.ContextMenuStrip = ContextMenuStrip1;
            UcPrice.Enable = true;
            UcPrice.HeaderText = "مبلغ";
            UcPrice.Location = new Point(10, 131);
            UcPrice.Name = "UcPrice";
            UcPrice.Price1 = new decimal(new int[] { 0, 0, 0, 0 });
            UcPrice.Price2 = new decimal(new int[] { 276447231, 23283, 0, 0 });
            UcPrice.RightToLeft = RightToLeft.Yes;
            UcPrice.SearchType = ENNumberSelectionType.Between;
            UcPrice.Size = new Size(598, 61);
            UcPrice.TabIndex = 7;
            UcPrice.Resize += UcDescription_Resize;
            // 
            // UcDepot
            // 
            UcDepot.ContextGuid = null;
            UcDepot.ContextMenuStrip = ContextMenuStrip1;
            UcDepot.Enable = true;
            UcDepot.Location = new Point(10, 227);
            UcDepot.Name = "UcDepot";
            UcDepot.RightToLeft = RightToLeft.Yes;
            UcDepot.Size = new Size(598, 63);
            UcDepot.TabIndex = 9;
            UcDepot.Resize += UcDescription_Resize;
            // 
            // Panel1
            // 
            Panel1.ContextMenuStrip = ContextMenuStrip1;
            Panel1.Controls.Add(BTNGozaresh);
            Panel1.Location = new Point(10, 384);
            Panel1.Name = "Panel1";
            Panel1.Size = new Size(595, 41);
            Panel1.TabIndex = 11;
            // 
            // BTNGozaresh
            // 
            BTNGozaresh.AccessibleRole = AccessibleRole.PushButton;
            BTNGozaresh.ContextMenuStrip = ContextMenuStrip1;
            BTNGozaresh.Location = new Point(3, 3);
            BTNGozaresh.Name = "BTNGozaresh";
            BTNGozaresh.Size = new Size(589, 37);
            BTNGozaresh.TabIndex = 0;
            BTNGozaresh.Text = "[تهیه گزارش]";
            BTNGozaresh.Click += BTNGozaresh_Click;
            // 
            // Label1
            // 
            Label1.BackColor = Color.Transparent;
            Label1.Font = new Font("B Titr", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 178);
            Label1.ForeColor = Color.Red;
            Label1.Location = new Point(12, 6);
            Label1.Name = "Label1";
            Label1.Size = new Size(516, 23);
            Label1.TabIndex = 12;
            Label1.Text = "[جهت دسترسی به پارامترهای بیشتر راست کلیک کنید ...]";
            Label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // Timer1
            // 
            Timer1.Enabled = true;
            Timer1.Interval = 3000;
            Timer1.Tick += Timer1_Tick;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(Label1);
            PanelEx1.Controls.Add(Panel1);
            PanelEx1.Controls.Add(UcProduct);
            PanelEx1.Controls.Add(UcprdGroup);
            PanelEx1.Controls.Add(UcDescription);
            PanelEx1.Controls.Add(UcHesab);
            PanelEx1.Controls.Add(UcSerial);
            PanelEx1.Controls.Add(UcPrice);
            PanelEx1.Controls.Add(UcDepot);
            PanelEx1.Controls.Add(UcUser);
            PanelEx1.Controls.Add(UcDate1);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(617, 437);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.BorderWidth = 5;
            PanelEx1.Style.CornerDiameter = 10;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 13;
            // 
            // FRMFilterKalaMoshtari
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoScroll = true;
            ClientSize = new Size(617, 437);
            ContextMenuStrip = ContextMenuStrip1;
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMFilterKalaMoshtari";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[گزارش کالا و طرف حساب]";
            FormClosed += FRMFilterKalaMoshtari_FormClosed;
            Load += FRMFilterKalaMoshtari_Load;
            KeyDown += FRMFilterKalaMoshtari_KeyDown;
            ContextMenuStrip1.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
