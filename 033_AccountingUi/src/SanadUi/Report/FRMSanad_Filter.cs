/*
 * Dialog that collects filter criteria for the sanad report and opens FRMRPTSanad with them. Five
 * filter user controls (number, date, price, user, description) are shown or hidden through
 * checkable context-menu items. Those items take their starting states from the current cashier's
 * settings on Load, and the save menu item writes them back. Every resize, visibility change or
 * key press starts RedrawAsync on the thread pool, after cancelling any pending redraw through the
 * shared _redrawToken; back on the UI thread it stacks the visible controls and resizes the form
 * to fit. BTNGozaresh copies the controls' values into a SanadFilter and shows the report window
 * owned by this form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.SanadUi.Report
{
    /// <summary>
    /// Form class whose designer layout is only a starting point; the real control positions and
    /// form height are recomputed at runtime by RedrawAsync.
    /// </summary>
    [DesignerGenerated]
    public class FRMSanad_Filter : CacheBaseForm
    {
        internal Button BTNGozaresh;

        /// <summary>
        /// Container that owns ContextMenuStrip1 and is disposed in Dispose.
        /// </summary>
        private Container components;
        internal AccountingUi.Report.UC.UCDate UcDate1;

        internal AccountingUi.Report.UC.UCDescription UcDescription1;

        internal AccountingUi.Report.UC.UCNumber UcNumber1;

        internal AccountingUi.Report.UC.UCUser UcUser1;
        internal Panel Panel1;
        internal ContextMenuStrip ContextMenuStrip1;
        internal ToolStripMenuItem CMSNumber;
        internal ToolStripMenuItem CMSDate;
        internal ToolStripMenuItem CMSPrice;
        internal ToolStripMenuItem CMSUser;
        internal ToolStripMenuItem CMSDescription;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem ذخیرهتنظیماتفرمToolStripMenuItem;
        internal AccountingUi.Report.UC.UCPrice UcPrice2;

        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        
        /// <summary>
        /// Source for the currently pending redraw. Each scheduler cancels the previous source
        /// before replacing it, so only the latest request lays out the form. The 60-second timeout
        /// on new sources also cancels a redraw that is still waiting for a window handle after
        /// that time.
        /// </summary>
        private CancellationTokenSource _redrawToken = new CancellationTokenSource();

        #region متد ها

        /// <summary>
        /// خاصیت دسترسی
        /// </summary>
        public IMenuAccess Access { get; private set; }


        /// <summary>
        /// اینکه این فرم انتخابی هست یا نه
        /// </summary>
        public bool IsSelective { get; private set; }


        private async Task RedrawAsync(CancellationToken token)
        {

            try
            {
                // The short delay lets a burst of resize or visibility events replace this request
                // before it touches the UI.
                await Task.Delay(100);
                // Invoke needs a window handle, so wait until one exists, leaving early if
                // cancelled, disposed or hidden.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed || !Visible)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed || !Visible)
                    return;
                // This method runs on the thread pool, so all control access is marshalled to the
                // UI thread.
                Invoke(new Action(() =>
                {

                    // Check again, since a newer request or a close may have arrived while the
                    // call was queued.
                    if (token.IsCancellationRequested || IsDisposed || !Visible)
                        return;

                    // Bring each control's visibility in line with its menu check, writing only on
                    // a difference; a change that does happen raises VisibleChanged, which
                    // schedules one more redraw.
                    if (UcDate1.Visible != CMSDate.Checked)
                        UcDate1.Visible = CMSDate.Checked;
                    if (UcDescription1.Visible != CMSDescription.Checked)
                        UcDescription1.Visible = CMSDescription.Checked;
                    if (UcNumber1.Visible != CMSNumber.Checked)
                        UcNumber1.Visible = CMSNumber.Checked;
                    if (UcPrice2.Visible != CMSPrice.Checked)
                        UcPrice2.Visible = CMSPrice.Checked;
                    if (UcUser1.Visible != CMSUser.Checked)
                        UcUser1.Visible = CMSUser.Checked;
                    // Stack the visible controls from a 6-pixel top margin with 6 pixels between
                    // them, in the order number, date, price, user, description. Example: only the
                    // date control visible at its designer height of 181 gives UcDate1.Top = 6 and
                    // a running total of 6 + 181 + 6 = 193.
                    var heightTotal = 1 * 6;

                    if (UcNumber1.Visible)
                    {
                        UcNumber1.Top = heightTotal;
                        heightTotal += UcNumber1.Height + 6;
                    }

                    if (UcDate1.Visible)
                    {
                        UcDate1.Top = heightTotal;
                        heightTotal += UcDate1.Height + 6;
                    }

                    if (UcPrice2.Visible)
                    {
                        UcPrice2.Top = heightTotal;
                        heightTotal += UcPrice2.Height + 6;
                    }

                    if (UcUser1.Visible)
                    {
                        UcUser1.Top = heightTotal;
                        heightTotal += UcUser1.Height + 6;
                    }

                    if (UcDescription1.Visible)
                    {
                        UcDescription1.Top = heightTotal;
                        heightTotal += UcDescription1.Height + 6;
                    }


                    // The button panel always goes last; in the example Panel1.Top = 193 and the
                    // total becomes 193 + 41 = 234.
                    Panel1.Top = heightTotal;
                    heightTotal += Panel1.Height;



                    // Extra 40 pixels below the panel, so the example form height becomes 274.
                    heightTotal += 40;

   
                    Height = heightTotal;

                   
                    AutoScroll = true;

                    // Centre the form vertically on the primary screen; on a 1080-pixel-high
                    // screen the example gives 540 - 137 = 403.
                    Top = (int)((Screen.PrimaryScreen.Bounds.Height / 2d) - (heightTotal / 2d));

                    Refresh();
                }));
            }
            catch (Exception ex)
            {
                // Any failure, including Invoke on a form disposed in the meantime, is only
                // logged.
                Serilog.Log.Error(ex, "");
            }

        }

        /// <summary>
        /// لود فرم
        /// </summary>
        public FRMSanad_Filter(string contextGuid, IMenuAccess menu, DateTime? dateFrom = null) : base(contextGuid)
        {
            // Every filter control gets the context id before it is used.
            try
            {
                InitializeComponent();
                Access = menu;

                UcPrice2.ContextGuid = contextGuid;
                UcDate1.ContextGuid = contextGuid;
                UcDescription1.ContextGuid = contextGuid;
                UcNumber1.ContextGuid = contextGuid;
                UcUser1.ContextGuid = contextGuid;
                UcDate1.SanadType = (short)EnReceptionType.SanadAccount;

                // A given start date switches the date control to a date-based range. The range
                // runs from that date to the 29th of month 12 of the current Shamsi year,
                // converted back to a Gregorian DateTime.
                if (dateFrom.HasValue)
                {
                    UcDate1.EnableDate = true;
                    UcDate1.Enable = true;
                    UcDate1.SelectionType = GardeshHesab.DateBased;
                    UcDate1.Date1 = dateFrom.Value;
                    var toyear = $"{Calendar.GetYearOfDateSh(DateTime.Now)}/12/29";
                    UcDate1.Date2 = Calendar.ShamsiToMiladi(toyear);
                }

            }
            catch (Exception ex)
            {
                // Construction errors are logged and the form is still returned, possibly only
                // partly initialised.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared Resize handler for all five filter controls. It cancels any pending redraw and
        /// schedules a new one, so a series of resizes ends in a single layout pass.
        /// </summary>
        public void UcDate1_Resize(object sender, EventArgs e)
        {
            _redrawToken?.Cancel();
            _redrawToken = new CancellationTokenSource(60000);
            var token = _redrawToken.Token;
            _ = Task.Run(() => RedrawAsync(token));
        }
        /// <summary>
        /// Shared VisibleChanged handler for all five filter controls, with the same debounce as
        /// UcDate1_Resize.
        /// </summary>
        public void UcNumber1_VisibleChanged(object sender, EventArgs e)
        {
            _redrawToken?.Cancel();
            _redrawToken = new CancellationTokenSource(60000);
            var token = _redrawToken.Token;
            _ = Task.Run(() => RedrawAsync(token));
        }

        /// <summary>
        /// KeyPreview is on, so this handler sees keys before the focused control does.
        /// </summary>
        public void FRMFilterReceptionPardakht_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Function keys are consumed here and force the date filter on. PerformClick goes
                // through CheckOnClick, so CMSDate becomes checked and CMSDate_Click then shows
                // UcDate1.
                if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;

                    if (CMSDate.Checked == false)
                        CMSDate.PerformClick();
                }

                // Every key, not only the function keys, is passed on to the date control.
                UcDate1.GotoMonth(e);

                // A redraw is scheduled after every key press.
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));

                // Escape closes the dialog with a Cancel result.
                if (e.KeyCode != Keys.Escape)
                    return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This is an async void event handler, so exceptions raised after the await are caught by
        /// the try below rather than escaping to the caller.
        /// </summary>
        public async void FRMFilterRecep_Load(object sender, EventArgs e)
        {
            try
            {
                var cachier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // Without a cashier the menu checks keep their designer defaults (all unchecked),
                // and no redraw is scheduled from here.
                if (cachier == null)
                    return;
                // Copy the five saved display flags into the menu checks; the checks alone do not
                // change visibility, which RedrawAsync applies afterwards.
                if (CMSDate.Checked != cachier.Settings.OtherSettings.SanadDisplayDate)
                    CMSDate.Checked = cachier.Settings.OtherSettings.SanadDisplayDate;
                if (CMSDescription.Checked != cachier.Settings.OtherSettings.SanadDisplayDescription)
                    CMSDescription.Checked = cachier.Settings.OtherSettings.SanadDisplayDescription;
                if (CMSNumber.Checked != cachier.Settings.OtherSettings.SanadDisplayNumber)
                    CMSNumber.Checked = cachier.Settings.OtherSettings.SanadDisplayNumber;
                if (CMSPrice.Checked != cachier.Settings.OtherSettings.SanadDisplayPrice)
                    CMSPrice.Checked = cachier.Settings.OtherSettings.SanadDisplayPrice;
                if (CMSUser.Checked != cachier.Settings.OtherSettings.SanadDisplayUser)
                    CMSUser.Checked = cachier.Settings.OtherSettings.SanadDisplayUser;

                BTNGozaresh.Focus();

                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;
                _ = Task.Run(() => RedrawAsync(token));


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// CheckOnClick has already flipped Checked when Click fires, so each handler applies the
        /// new state, and the resulting VisibleChanged triggers a relayout.
        /// </summary>
        public void CMSNumber_Click(object sender, EventArgs e) => UcNumber1.Visible = CMSNumber.Checked;

        public void CMSDate_Click(object sender, EventArgs e) => UcDate1.Visible = CMSDate.Checked;

        public void CMSPrice_Click(object sender, EventArgs e) => UcPrice2.Visible = CMSPrice.Checked;

        public void CMSUser_Click(object sender, EventArgs e) => UcUser1.Visible = CMSUser.Checked;

        public void CMSDescription_Click(object sender, EventArgs e) => UcDescription1.Visible = CMSDescription.Checked;

        public void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                // The report filter is built from the current values of every control, hidden ones
                // included.
                var typeSanad = new SanadFilter
                {
                    Description = UcDescription1.Description,
                    NumberList = UcNumber1.NumbersList,
                    CashierGuid = UcUser1.CashierGuid,
                    DateTo = UcDate1.Date2,
                    SumFrom = UcPrice2.Price1,
                    SumTo = UcPrice2.Price2,
                    DateFrom = UcDate1.Date1,
                    IsSelective = IsSelective,
                    NumberFrom = (long)UcNumber1.Number1,
                    NumberTo = (long)UcNumber1.Number2
                };

                // The report form is shown modeless, with this form as its owner.
                var frm = new FRMRPTSanad(ContextGuid, typeSanad, Access);
                this.CheckVisibility();
                frm.FormClosed += Frm_FormClosed;
                frm.Show(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Detaches itself so the closed report form no longer holds a reference to this handler.
        /// </summary>
        private void Frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                ((Form)sender).FormClosed -= Frm_FormClosed;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes the five menu checks into the current cashier's settings and saves them; the save
        /// result, or a caught exception, is collected in res.
        /// </summary>
        public async void ذخیرهتنظیماتفرمToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cachier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cachier.Settings.OtherSettings.SanadDisplayDate = CMSDate.Checked;
                cachier.Settings.OtherSettings.SanadDisplayDescription = CMSDescription.Checked;
                cachier.Settings.OtherSettings.SanadDisplayNumber = CMSNumber.Checked;
                cachier.Settings.OtherSettings.SanadDisplayPrice = CMSPrice.Checked;
                cachier.Settings.OtherSettings.SanadDisplayUser = CMSUser.Checked;

                res.AddReturnedValue(await cachier.SaveAsync());
              
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The finally block always reports: an error summary if saving failed or threw,
                // and a success message otherwise.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage("تنظیمات با موفقیت ثبت شد");
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the container, and with it ContextMenuStrip1, then disposes the base form even
        /// if that first step throws.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Creates and wires the controls, and all five filter controls share the same Resize and
        /// VisibleChanged handlers. Only the date control starts visible while every menu item
        /// starts unchecked, so the first RedrawAsync hides the date control unless Load has
        /// checked CMSDate.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();

            KeyDown += FRMFilterReceptionPardakht_KeyDown;
            Load += FRMFilterRecep_Load;
   

            BTNGozaresh = new Button();
            BTNGozaresh.Click += BTNGozaresh_Click;

            ContextMenuStrip1 = new ContextMenuStrip(components);
            CMSNumber = new ToolStripMenuItem();
            CMSNumber.Click += CMSNumber_Click;

            CMSDate = new ToolStripMenuItem();
            CMSDate.Click += CMSDate_Click;
            CMSPrice = new ToolStripMenuItem();
            CMSPrice.Click += CMSPrice_Click;
            CMSUser = new ToolStripMenuItem();
            CMSUser.Click += CMSUser_Click;
            CMSDescription = new ToolStripMenuItem();
            CMSDescription.Click += CMSDescription_Click;
            ToolStripSeparator1 = new ToolStripSeparator();
            ذخیرهتنظیماتفرمToolStripMenuItem = new ToolStripMenuItem();
            ذخیرهتنظیماتفرمToolStripMenuItem.Click += ذخیرهتنظیماتفرمToolStripMenuItem_Click;
            UcDate1 = new AccountingUi.Report.UC.UCDate();
            UcDate1.Resize += UcDate1_Resize;
            UcDate1.VisibleChanged += UcNumber1_VisibleChanged;
            UcDescription1 = new AccountingUi.Report.UC.UCDescription();
            UcDescription1.Resize += UcDate1_Resize;
            UcDescription1.VisibleChanged += UcNumber1_VisibleChanged;
            UcNumber1 = new AccountingUi.Report.UC.UCNumber();
            UcNumber1.Resize += UcDate1_Resize;
            UcNumber1.VisibleChanged += UcNumber1_VisibleChanged;
            UcUser1 = new AccountingUi.Report.UC.UCUser();
            UcUser1.Resize += UcDate1_Resize;
            UcUser1.VisibleChanged += UcNumber1_VisibleChanged;
            Panel1 = new Panel();
            UcPrice2 = new AccountingUi.Report.UC.UCPrice();
            UcPrice2.Resize += UcDate1_Resize;
            UcPrice2.VisibleChanged += UcNumber1_VisibleChanged;
            ContextMenuStrip1.SuspendLayout();
            Panel1.SuspendLayout();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // BTNGozaresh
            // 
            BTNGozaresh.ContextMenuStrip = ContextMenuStrip1;
            BTNGozaresh.Location = new Point(0, 3);
            BTNGozaresh.Name = "BTNGozaresh";
            BTNGozaresh.Size = new Size(513, 37);
            BTNGozaresh.TabIndex = 0;
            BTNGozaresh.Text = "تهیه گزارش";
            BTNGozaresh.UseVisualStyleBackColor = true;
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { CMSNumber, CMSDate, CMSPrice, CMSUser, CMSDescription, ToolStripSeparator1, ذخیرهتنظیماتفرمToolStripMenuItem });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            ContextMenuStrip1.Size = new Size(159, 142);
            // 
            // CMSNumber
            // 
            CMSNumber.CheckOnClick = true;
            CMSNumber.Name = "CMSNumber";
            CMSNumber.Size = new Size(158, 22);
            CMSNumber.Text = "نمایش شماره";
            // 
            // CMSDate
            // 
            CMSDate.CheckOnClick = true;
            CMSDate.Name = "CMSDate";
            CMSDate.Size = new Size(158, 22);
            CMSDate.Text = "نمایش تاریخ";
            // 
            // CMSPrice
            // 
            CMSPrice.CheckOnClick = true;
            CMSPrice.Name = "CMSPrice";
            CMSPrice.Size = new Size(158, 22);
            CMSPrice.Text = "نمایش مبلغ";
            // 
            // CMSUser
            // 
            CMSUser.CheckOnClick = true;
            CMSUser.Name = "CMSUser";
            CMSUser.Size = new Size(158, 22);
            CMSUser.Text = "نمایش کاربر";
            // 
            // CMSDescription
            // 
            CMSDescription.CheckOnClick = true;
            CMSDescription.Name = "CMSDescription";
            CMSDescription.Size = new Size(158, 22);
            CMSDescription.Text = "نمایش شرح";
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new Size(155, 6);
            // 
            // ذخیرهتنظیماتفرمToolStripMenuItem
            // 
            ذخیرهتنظیماتفرمToolStripMenuItem.Name = "ذخیرهتنظیماتفرمToolStripMenuItem";
            ذخیرهتنظیماتفرمToolStripMenuItem.Size = new Size(158, 22);
            ذخیرهتنظیماتفرمToolStripMenuItem.Text = "ذخیره تنظیمات فرم";
            // 
            // UcDate1
            // 
            UcDate1.AllowCollapse = true;
            UcDate1.ContextMenuStrip = ContextMenuStrip1;
            UcDate1.Date1 = new DateTime(2016, 12, 28, 0, 0, 1, 0);
            UcDate1.Date2 = new DateTime(2016, 12, 28, 23, 59, 59, 0);
            UcDate1.Enable = true;
            UcDate1.EnableLast30 = true;
            UcDate1.Location = new Point(12, 156);
            UcDate1.Name = "UcDate1";
            UcDate1.RightToLeft = RightToLeft.Yes;
            UcDate1.SanadType = Convert.ToInt16(PacketParser.Entities.EnReceptionType.SanadAccount);
            UcDate1.SelectionType = GardeshHesab.ToDate;
            UcDate1.Size = new Size(513, 181);
            UcDate1.TabIndex = 1;
            // 
            // UcDescription1
            // 
            UcDescription1.Enable = true;
            UcDescription1.Location = new Point(12, 256);
            UcDescription1.Name = "UcDescription1";
            UcDescription1.RightToLeft = RightToLeft.Yes;
            UcDescription1.SearchType = AccountingUi.Report.UC.ENStringSearchPosition.Contain;
            UcDescription1.Size = new Size(513, 59);
            UcDescription1.TabIndex = 5;
            UcDescription1.Title = "شرح سند";
            UcDescription1.Visible = false;
            // 
            // UcNumber1
            // 
            UcNumber1.ContextMenuStrip = ContextMenuStrip1;
            UcNumber1.Enable = true;
            UcNumber1.Location = new Point(12, 12);
            UcNumber1.Name = "UcNumber1";
            UcNumber1.Number1 = -1;
            UcNumber1.Number2 = 0;
            UcNumber1.RightToLeft = RightToLeft.Yes;
            UcNumber1.SearchType = AccountingUi.Report.UC.ENNumberSelectionType.Equel;
            UcNumber1.Size = new Size(513, 60);
            UcNumber1.TabIndex = 0;
            UcNumber1.Visible = false;
            // 
            // UcUser1
            // 
            UcUser1.ContextMenuStrip = ContextMenuStrip1;
            UcUser1.Location = new Point(12, 333);
            UcUser1.Name = "UcUser1";
            UcUser1.RightToLeft = RightToLeft.Yes;
            UcUser1.Size = new Size(513, 62);
            UcUser1.TabIndex = 3;
            UcUser1.Visible = false;
            // 
            // Panel1
            // 
            Panel1.Controls.Add(BTNGozaresh);
            Panel1.Location = new Point(12, 414);
            Panel1.Name = "Panel1";
            Panel1.Size = new Size(513, 41);
            Panel1.TabIndex = 6;
            // 
            // UcPrice2
            // 
            UcPrice2.Enable = true;
            UcPrice2.HeaderText = "مبلغ";
            UcPrice2.Location = new Point(12, 190);
            UcPrice2.Name = "UcPrice2";
            UcPrice2.Price1 = 0m;
            UcPrice2.Price2 = 9999999999999m;
            UcPrice2.RightToLeft = RightToLeft.Yes;
            UcPrice2.SearchType = AccountingUi.Report.UC.ENNumberSelectionType.MoreThan;
            UcPrice2.Size = new Size(513, 61);
            UcPrice2.TabIndex = 4;
            UcPrice2.Visible = false;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(UcDescription1);
            PanelEx1.Controls.Add(Panel1);
            PanelEx1.Controls.Add(UcPrice2);
            PanelEx1.Controls.Add(UcDate1);
            PanelEx1.Controls.Add(UcNumber1);
            PanelEx1.Controls.Add(UcUser1);
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(537, 482);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 7;
            // 
            // FRMSanad_Filter
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            ClientSize = new Size(537, 482);
            ContextMenuStrip = ContextMenuStrip1;
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMSanad_Filter";
            RightToLeft = RightToLeft.Yes;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "گزارش اسناد";
            ContextMenuStrip1.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
    }
}
