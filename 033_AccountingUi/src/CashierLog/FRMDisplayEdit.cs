/*
 * Opens a cashier log entry's record in one of three states: before the logged change, after it,
 * or as it is now. The before and after buttons GZip-decompress the log's stored snapshot and
 * parse it as JSON into a web order or web product. They map it into a business object and show it
 * in the order form or the product editor. The current button reloads the record by the log's
 * SanadGuid instead. F1–F3 trigger the three buttons, Escape cancels, and closing the form
 * disposes it.
 */
using AccountingDal.Access.Interfaces;
using System;
using System.Windows.Forms;
using EntityCache.Business.Accounting;

namespace AccountingUi.CashierLog
{
    public class FRMDisplayEdit : FormCustom.AccountingBaseForm
    {
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Set by the first Dispose call so later calls return early. Dispose runs from FormClosed
        /// and can run again from the framework.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Hides the base property so callers also see true once this form's own Dispose has run.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource logBindingSource;
        internal DevComponents.DotNetBar.ButtonX BTNAfterEdit;
        internal DevComponents.DotNetBar.ButtonX BTNBeforeEdit;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.ButtonX BTNCurrent;

        /// <summary>
        /// Supplies SanadType, which picks the editor to open, and SanadGuid plus the compressed
        /// old and new snapshots. It is null-checked in the constructor and in the before and after
        /// handlers.
        /// </summary>
        public EntityCache.Business.Accounting.CashiersLogBusiness CashierLog { get; private set; }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // A repeat call stops here, so components and the base form are disposed only
                // once.
                if (_isDisposed) return;
                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the close path that calls Dispose cannot
                // throw.
                Serilog.Log.Error(ex, "");
            }

        }

        public FRMDisplayEdit(string contextGuid, EntityCache.Business.Accounting.CashiersLogBusiness log, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {

                InitializeComponent();
                Access = _menu;
                CashierLog = log;
                // The after button works only when a post-change snapshot exists. The before
                // button stays enabled, but its handler does nothing without an old snapshot.
                BTNAfterEdit.Enabled = CashierLog?.NewSerializedData != null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the record as it stood before the change, rebuilt from the log's old snapshot
        /// rather than read from storage.
        /// </summary>
        private async void BTNBeforeEdit_Click(System.Object sender, EventArgs e)
        {
            try
            {

                if (CashierLog?.OldSerializedData != null)
                {

                    // The decompressed result is what the JSON parser reads below.
                    var _data = await PacketParser.Compression.GZip.Decompress(CashierLog.OldSerializedData);

                    // The cashier is fetched before the switch, so it is also fetched for log
                    // types that open nothing.
                    var currentCashier =
                        await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                    // Only the order-related types and ProductNew open a form. Any other SanadType
                    // falls through and nothing is shown.
                    switch (CashierLog.SanadType)
                    {
                        case PacketParser.Entities.EnLog.OrderNew:
                        case PacketParser.Entities.EnLog.OrderCopyNew:
                        case PacketParser.Entities.EnLog.OrderCopyNewPromotion:
                        case PacketParser.Entities.EnLog.OrderEdit:
                        case PacketParser.Entities.EnLog.OrderCopyEdit:
                        case PacketParser.Entities.EnLog.OrderCopyEditPromotion:
                        case PacketParser.Entities.EnLog.OrderDelete:
                        case PacketParser.Entities.EnLog.Dispatch:
                        case PacketParser.Entities.EnLog.DispatchEdit:
                        {
                            // Builds the order from the snapshot's WebOrder through the mapper,
                            // with a fresh OrderBusiness as the mapping target.
                            var order = await EntityCache.Mapping.BusinessMappers.OrderDepot.OrderMapper.Instance.MapAsync(ContextGuid,
                                PacketParser.Json.FromJson<PacketParser.Entities.WebOrder>(_data, true),
                                new EntityCache.Business.OrderBusiness(ContextGuid));

                            // ServerStatus is copied from the stored report only when the cache
                            // source is not Report and mapping produced an order. Otherwise the
                            // snapshot's own status stays.
                            if (EntityCache.ClsCache.GetCache(ContextGuid).Source !=
                                PacketParser.Entities.ENSource.Report && order != null)
                            {
                                var report =
                                    await EntityCache.Business.OrderBusiness.GetReportAsync(ContextGuid, order.Guid);

                                if (report != null)
                                {
                                    order.ServerStatus = report.ServerStatus;

                                }
                            }

                            // forceEdit is false for every editor this form opens.
                            var fForm = new AccountingUi.factor.FRM_Factor(currentCashier , ContextGuid, order, Access, forceEdit: false);

                            FormCustom.Utilities.CheckVisibility(this);

                            // Awaited, so this handler finishes only after the child form's
                            // ShowAsync completes.
                            await fForm.ShowAsync(this);
                            break;

                        }
                        case PacketParser.Entities.EnLog.ProductNew:
                        {
                            // Same snapshot path as orders, but parsed as a WebProduct and mapped
                            // with a ProductBusiness.
                            var product = await EntityCache.Mapping.BusinessMappers.ProductMapper.Instance.MapAsync(ContextGuid,
                                PacketParser.Json.FromJson<PacketParser.Entities.WebProduct>(_data, true),
                                new EntityCache.Business.ProductBusiness(ContextGuid));

                            var uc = await AccountingUi.Products.Product.frmProductNew.GetFactoryAsync(ContextGuid, product, Access);

                            FormCustom.Utilities.CheckVisibility(this);

                            await uc.ShowAsync(this);
                            break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the record after the change, taken from the new snapshot. Only the order-related
        /// types are handled here, so a ProductNew log opens nothing from this button.
        /// </summary>
        private async void BTNAfterEdit_Click(System.Object sender, EventArgs e)
        {
            try
            {
                if (CashierLog?.NewSerializedData != null)
                {
                    switch (CashierLog.SanadType)
                    {
                        case PacketParser.Entities.EnLog.OrderNew:
                        case PacketParser.Entities.EnLog.OrderCopyNew:
                        case PacketParser.Entities.EnLog.OrderCopyNewPromotion:
                        case PacketParser.Entities.EnLog.OrderEdit:
                        case PacketParser.Entities.EnLog.OrderCopyEdit:
                        case PacketParser.Entities.EnLog.OrderCopyEditPromotion:
                        case PacketParser.Entities.EnLog.OrderDelete:
                        case PacketParser.Entities.EnLog.Dispatch:
                        case PacketParser.Entities.EnLog.DispatchEdit:
                        {
                            // Decompression happens inside the case, so unhandled log types never
                            // decompress their data.
                            var _data = await PacketParser.Compression.GZip.Decompress(CashierLog.NewSerializedData);

                            var order = await EntityCache.Mapping.BusinessMappers.OrderDepot.OrderMapper.Instance.MapAsync(ContextGuid,
                                PacketParser.Json.FromJson<PacketParser.Entities.WebOrder>(_data, true),
                                new EntityCache.Business.OrderBusiness(ContextGuid));

                            // Here the cashier is fetched after mapping, so it is requested only
                            // for handled order types.
                            var currentCashier =
                                await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                            if (EntityCache.ClsCache.GetCache(ContextGuid).Source !=
                                PacketParser.Entities.ENSource.Report && order != null)
                            {
                                var report =
                                    await EntityCache.Business.OrderBusiness.GetReportAsync(ContextGuid, order.Guid);

                                if (report != null)
                                {
                                    order.ServerStatus = report.ServerStatus;

                                }
                            }

                            var fForm = new AccountingUi.factor.FRM_Factor(currentCashier , ContextGuid, order, Access, forceEdit: false);

                            FormCustom.Utilities.CheckVisibility(this);
                            await fForm.ShowAsync(this);
                            break;

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reads the live record by SanadGuid rather than a stored snapshot, so the result reflects
        /// every later change.
        /// </summary>
        private async void BTNCurrent_Click(System.Object sender, EventArgs e)
        {
            try
            {
                var currentCashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                switch (CashierLog.SanadType)
                {
                    case PacketParser.Entities.EnLog.OrderNew:
                    case PacketParser.Entities.EnLog.OrderCopyNew:
                    case PacketParser.Entities.EnLog.OrderCopyNewPromotion:
                    case PacketParser.Entities.EnLog.OrderEdit:
                    case PacketParser.Entities.EnLog.OrderCopyEdit:
                    case PacketParser.Entities.EnLog.OrderCopyEditPromotion:
                    case PacketParser.Entities.EnLog.OrderDelete:
                    case PacketParser.Entities.EnLog.Dispatch:
                    case PacketParser.Entities.EnLog.DispatchEdit:
                    {

                        // The order is loaded with the log's SanadGuid and the document from
                        // CashierLog.GetDocument(). No report status merge is done on this path.
                        var order = await EntityCache.Business.OrderBusiness.GetAsync(ContextGuid, CashierLog.SanadGuid,
                            CashierLog.GetDocument(), true);

                        var fForm = new AccountingUi.factor.FRM_Factor(currentCashier , ContextGuid, order, Access, forceEdit: false);

                        FormCustom.Utilities.CheckVisibility(this);
                        await fForm.ShowAsync(this);
                        break;

                    }
                    case PacketParser.Entities.EnLog.ProductNew:
                    {


                        // The product is loaded by SanadGuid and handed to the same editor factory
                        // the before handler uses.
                        var product = await EntityCache.Business.ProductBusiness.GetAsync(ContextGuid, CashierLog.SanadGuid);
                        var uc = await AccountingUi.Products.Product.frmProductNew.GetFactoryAsync(ContextGuid, product, Access);

                        FormCustom.Utilities.CheckVisibility(this);
                        await uc.ShowAsync(this);
                        break;

                    }

                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps function keys to the three buttons through PerformClick, so the keyboard and the
        /// mouse run the same handlers.
        /// </summary>
        private void FRMDisplayEdit_KeyDown(System.Object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.F1:
                        {
                            BTNBeforeEdit.PerformClick();
                            break;
                        }

                    case System.Windows.Forms.Keys.F2:
                        {
                            BTNAfterEdit.PerformClick();

                            break;
                        }

                    case System.Windows.Forms.Keys.F3:
                        {
                            BTNCurrent.PerformClick();
                            break;
                        }

                    case System.Windows.Forms.Keys.Escape:
                        {
                            // Cancel is set before Close, so a caller showing this form modally
                            // gets Cancel as the result.
                            DialogResult = DialogResult.Cancel;
                            Close();
                        break;
                    }
                    case System.Windows.Forms.Keys.Down:
                    {
                        // Sends a Tab keystroke, so Down moves focus to the next control in tab
                        // order: before edit, then after edit, then the panel.
                        SendKeys.Send("{TAB}");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void FRMDisplayEdit_FormClosed(System.Object sender, FormClosedEventArgs e)
        {
            // Disposes as soon as the form closes. The _isDisposed flag makes a later framework
            // Dispose call a no-op.
            Dispose(true);
        }

        /// <summary>
        /// Lays out a 314×317 window with the before and after buttons stacked at y 14 and 113. The
        /// current button sits at y 215 inside a panel that fills the client area. The handlers for
        /// the three buttons, key presses and closing are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.logBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BTNAfterEdit = new DevComponents.DotNetBar.ButtonX();
            this.BTNBeforeEdit = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BTNCurrent = new DevComponents.DotNetBar.ButtonX();
            ((System.ComponentModel.ISupportInitialize)(this.logBindingSource)).BeginInit();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNAfterEdit
            // 
            this.BTNAfterEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAfterEdit.BackColor = System.Drawing.Color.Lavender;
            this.BTNAfterEdit.Font = new System.Drawing.Font("B Mitra", 12F, System.Drawing.FontStyle.Bold);
            this.BTNAfterEdit.Location = new System.Drawing.Point(14, 113);
            this.BTNAfterEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BTNAfterEdit.Name = "BTNAfterEdit";
            this.BTNAfterEdit.Size = new System.Drawing.Size(285, 94);
            this.BTNAfterEdit.TabIndex = 1;
            this.BTNAfterEdit.Text = "[نمایش اطلاعات پس از ویرایش (F2)]";
            this.BTNAfterEdit.Click += new System.EventHandler(this.BTNAfterEdit_Click);
            // 
            // BTNBeforeEdit
            // 
            this.BTNBeforeEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNBeforeEdit.BackColor = System.Drawing.Color.Lavender;
            this.BTNBeforeEdit.Font = new System.Drawing.Font("B Mitra", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNBeforeEdit.Location = new System.Drawing.Point(14, 14);
            this.BTNBeforeEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BTNBeforeEdit.Name = "BTNBeforeEdit";
            this.BTNBeforeEdit.Size = new System.Drawing.Size(288, 91);
            this.BTNBeforeEdit.TabIndex = 0;
            this.BTNBeforeEdit.Text = "[نمایش اطلاعات قبل از ویرایش (F1)]";
            this.BTNBeforeEdit.Click += new System.EventHandler(this.BTNBeforeEdit_Click);
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BTNCurrent);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(314, 317);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.BorderWidth = 5;
            this.PanelEx1.Style.CornerDiameter = 10;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 2;
            // 
            // BTNCurrent
            // 
            this.BTNCurrent.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNCurrent.BackColor = System.Drawing.Color.Lavender;
            this.BTNCurrent.Font = new System.Drawing.Font("B Mitra", 12F, System.Drawing.FontStyle.Bold);
            this.BTNCurrent.Location = new System.Drawing.Point(14, 215);
            this.BTNCurrent.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.BTNCurrent.Name = "BTNCurrent";
            this.BTNCurrent.Size = new System.Drawing.Size(285, 86);
            this.BTNCurrent.TabIndex = 2;
            this.BTNCurrent.Text = "[نمایش اطلاعات فعلی (F3)]";
            this.BTNCurrent.Click += new System.EventHandler(this.BTNCurrent_Click);
            // 
            // FRMDisplayEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(314, 317);
            this.Controls.Add(this.BTNAfterEdit);
            this.Controls.Add(this.BTNBeforeEdit);
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMDisplayEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[لطفا یکی از موارد زیر را انتخاب نمایید]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMDisplayEdit_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMDisplayEdit_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.logBindingSource)).EndInit();
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
