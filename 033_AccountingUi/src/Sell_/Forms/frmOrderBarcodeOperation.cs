/*
 * A dialog offering three actions on a sales order passed in by the caller. The first opens the
 * order in the factor form. The second moves the order to a status picked from the allowed next
 * statuses and saves it. The third builds a return copy with fresh ids, a return document type,
 * the current cashier and today's date, opens it in the factor form, and can then delete the
 * source order. The order and menu access given to the constructor are shared by every handler.
 * The status and return handlers close the form with OK whenever no error was collected; Escape
 * closes it with Cancel.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.factor;
using AccountingUi.SanadStatusReport;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Report;
using FormCustom.Cache;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Sell_.Forms
{
    public class frmOrderBarcodeOperation : CacheBaseForm
    {

        #region Properties
        /// <summary>
        /// Set on the first Dispose call. The FormClosed handler disposes explicitly, so a later
        /// framework Dispose call must find this flag and return early.
        /// </summary>
        private bool _isDisposed;
        public OrderBusiness Order { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Hides the base property so the form reports disposed as soon as either the base flag or
        /// this flag is set.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        #endregion

        #region Constructors

        /// <summary>
        /// The flag is set before disposing, so a nested or repeated call returns at once. Any
        /// exception is logged and swallowed instead of being rethrown.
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
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// If InitializeComponent throws, the error is only logged, so the form can exist with its
        /// controls partly built and Order or Access unset.
        /// </summary>
        public frmOrderBarcodeOperation(string contextGuid, OrderBusiness order, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.Order = order;
                this.Access = _menu;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// The current cashier is fetched asynchronously before the factor form is built. This form
        /// closes with OK whatever the factor dialog returned.
        /// </summary>
        private async void btnShowOrder_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRM_Factor frm = new FRM_Factor(
                    await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid),
                                   ContextGuid,
                                   this.Order,
                                   this.Access
                                   );
                frm.ShowDialog(this);
                DialogResult = DialogResult.OK;
                this.Close();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// Errors are gathered in res, and the finally block either shows them or closes the form.
        /// The order's current StatusId looks up its status report; that report's metadata
        /// restricts which statuses the picker offers.
        /// </summary>
        private async void btnChangeStatus_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var stReport = await SanadStatusReportBusiness.GetAsync(ContextGuid, (int)Order.StatusId);
                if (stReport == null)
                {
                    res.AddError("وضعیت فعلی فاکتور معتبر نمی باشد");
                    return;
                }
                var nextNodes = stReport.MetaData?.NextNodes;
                frmSanadStatusReportMain frm = new frmSanadStatusReportMain(ContextGuid, true, null, nextNodes);
                // A cancelled picker returns here with no error recorded, so the finally block
                // still closes this form with OK, and the status is left unchanged.
                if (frm.ShowDialog(this) != DialogResult.OK) return;

                // The chosen status Id is narrowed to short, so it must fit in that range.
                Order.StatusId = (short)frm.Current.Id;
                res.AddReturnedValue(await Order.SaveAsync(system));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Runs on every exit path, including the early returns above.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", "btnChangeStatus_OnClick", "");
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Builds a return document from Order, lets the user edit and save it in the factor form,
        /// then offers to delete the source order.
        /// </summary>
        private async void btnBackSell_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Copies the source order into a new OrderBusiness instance, so the edits below do
                // not touch Order itself.
                OrderBusiness newOrder = await EntityCache.Mapping.BusinessMappers.OrderDepot.OrderMapper.Instance.MapAsync(ContextGuid, Order, new OrderBusiness(ContextGuid));

                // Factor becomes BackFactor and PreFactor becomes PreBackFactor. Any other type
                // keeps the value the mapper copied.
                switch (Order.FactorType)
                {
                    case Document.Factor:
                        newOrder.FactorType = Document.BackFactor;
                        break;
                    case Document.PreFactor:
                        newOrder.FactorType = Document.PreBackFactor;
                        break;

                }

                newOrder.UserAccGuid = EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid);

                await newOrder.SetDateAsync(DateTime.Now,system);
                // New Guids for the order here and for each line below mean the copy shares no
                // identity with the source records.
                newOrder.Guid = Guid.NewGuid();
                foreach (var item in newOrder.ListKala)
                {
                    ProductCompactBusiness product = await item.GetPrdInfoAsync(system);

                    item.Guid = Guid.NewGuid();

                    // A percent is filled only when the line has none (0 or less) and the
                    // product's value is positive. For example, a line at 0 with a product at 5
                    // becomes 5, while a line already at 3 stays 3.
                    if (item.VisitorPrice1Percent <= 0)
                    {
                        var perc = await product.GetBPercent1Async();
                        if (perc > 0)
                        {
                            item.VisitorPrice1Percent = (float)perc;
                        }
                    }

                    if (item.VisitorPrice2Percent <= 0)
                    {
                        var perc = await product.GetBPercent2Async();
                        if (perc > 0)
                        {
                            item.VisitorPrice2Percent = (float)perc;
                        }
                    }

                    if (item.VisitorPrice3Percent <= 0)
                    {
                        var perc = await product.GetBPercent3Async();
                        if (perc > 0)
                        {
                            item.VisitorPrice3Percent = (float)perc;
                        }
                    }

                    if (item.VisitorPrice4Percent <= 0)
                    {
                        var perc = await product.GetBPercent4Async();
                        if (perc > 0)
                        {
                            item.VisitorPrice4Percent = (float)perc;
                        }
                    }



                    // Serial numbers are rebuilt from SerialStr into serial objects, replacing the
                    // item's previous serial list.
                    if (item.SerialStr?.Any()==true)
                    {
                        var res1 = await EntityCache.Mapping.BusinessMappers.Accounting.PrdSerialMapper.Instance.MapListAsync(
                            ContextGuid,
                            item.SerialStr, new System.Collections.Generic.List<PrdSerialBusiness>());
                        item.ClearSerialList();
                        foreach (PrdSerialBusiness serialBusiness in res1?.ToList())
                        {
                            await item.SetSerialAsync(serialBusiness);
                        }
                    }


                    
                }

                // Marks the copy as new so it is handled as an insert rather than an update of the
                // source.
                newOrder.ChangeStatus = EntityChangeSt.New;

                var frm = new FRM_Factor(
                    await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid),
                    ContextGuid,
                    newOrder,
                    Access
                    );
                if (frm.ShowDialog(this) != DialogResult.OK || res.HasError)
                    return;

                // Deleting the source order needs two things: the factor form must have returned
                // OK, and the user must then answer Yes here.
                if (new FormCustom.FrmShowErrorMessage(ContextGuid, "آیا مایل به حذف پیش فاکتور مرجع هستید؟", "هشدار", MessageBoxButtons.YesNo).ShowDialog(this) != DialogResult.Yes)
                    return;

                res.AddReturnedValue(await Order.RemoveAsync(EnSystem.Sell, new OrderRemoveFilter()));

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", "btnBackSell_OnClick", "");
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Escape reaches this handler even while a button
        /// has focus.
        /// </summary>
        private void frmOrderBarcodeOperation_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes right after closing. The _isDisposed guard keeps any later Dispose call from
        /// repeating the work.
        /// </summary>
        private void frmOrderBarcodeOperation_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion


        #region Fields

        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal System.Windows.Forms.Label Label1;
        private FormCustom.UC.UcButtons btnShowOrder;
        private FormCustom.UC.UcButtons btnChangeStatus;
        private FormCustom.UC.UcButtons btnBackSell;

        #endregion


        #region Designer

        /// <summary>
        /// The three action buttons share one width and are stacked near the bottom, each wired to
        /// its click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.btnShowOrder = new FormCustom.UC.UcButtons();
            this.btnChangeStatus = new FormCustom.UC.UcButtons();
            this.btnBackSell = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(482, 345);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            this.Label1.Font = new System.Drawing.Font("PeydaWeb Black", 16F, System.Drawing.FontStyle.Bold);
            this.Label1.ForeColor = System.Drawing.Color.Black;
            this.Label1.Location = new System.Drawing.Point(12, 9);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(458, 75);
            this.Label1.TabIndex = 64;
            this.Label1.Text = "لطفا عملیات موردنظر خود را انتخاب نمایید";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnShowOrder
            // 
            this.btnShowOrder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowOrder.BackColor = System.Drawing.Color.Transparent;
            this.btnShowOrder.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnShowOrder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShowOrder.DisplayText = "مشاهده فاکتور";
            this.btnShowOrder.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnShowOrder.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnShowOrder.IsShowMoreDetails = false;
            this.btnShowOrder.Location = new System.Drawing.Point(32, 138);
            this.btnShowOrder.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnShowOrder.Name = "btnShowOrder";
            this.btnShowOrder.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnShowOrder.Size = new System.Drawing.Size(412, 53);
            this.btnShowOrder.TabIndex = 78;
            this.btnShowOrder.TitleFont = new System.Drawing.Font("PeydaWeb Med", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnShowOrder.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnShowOrder.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnShowOrder_OnClick);
            // 
            // btnChangeStatus
            // 
            this.btnChangeStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeStatus.BackColor = System.Drawing.Color.Transparent;
            this.btnChangeStatus.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnChangeStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChangeStatus.DisplayText = "تغییر وضعیت فاکتور";
            this.btnChangeStatus.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnChangeStatus.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnChangeStatus.IsShowMoreDetails = false;
            this.btnChangeStatus.Location = new System.Drawing.Point(32, 201);
            this.btnChangeStatus.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnChangeStatus.Name = "btnChangeStatus";
            this.btnChangeStatus.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnChangeStatus.Size = new System.Drawing.Size(412, 53);
            this.btnChangeStatus.TabIndex = 78;
            this.btnChangeStatus.TitleFont = new System.Drawing.Font("PeydaWeb Med", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnChangeStatus.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnChangeStatus.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnChangeStatus_OnClick);
            // 
            // btnBackSell
            // 
            this.btnBackSell.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBackSell.BackColor = System.Drawing.Color.Transparent;
            this.btnBackSell.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnBackSell.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBackSell.DisplayText = "صدور فاکتور مرجوعی";
            this.btnBackSell.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnBackSell.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnBackSell.IsShowMoreDetails = false;
            this.btnBackSell.Location = new System.Drawing.Point(32, 264);
            this.btnBackSell.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnBackSell.Name = "btnBackSell";
            this.btnBackSell.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnBackSell.Size = new System.Drawing.Size(412, 53);
            this.btnBackSell.TabIndex = 78;
            this.btnBackSell.TitleFont = new System.Drawing.Font("PeydaWeb Med", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBackSell.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnBackSell.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnBackSell_OnClick);
            // 
            // frmOrderBarcodeOperation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 345);
            this.Controls.Add(this.btnBackSell);
            this.Controls.Add(this.btnChangeStatus);
            this.Controls.Add(this.btnShowOrder);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOrderBarcodeOperation";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOrderBarcodeOperation_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOrderBarcodeOperation_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
