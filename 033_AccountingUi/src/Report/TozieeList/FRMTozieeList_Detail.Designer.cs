namespace AccountingUi.Report.TozieeList
{
    using Microsoft.VisualBasic.CompilerServices;
    using System.Linq;
    using System.Windows.Forms;
    using FormCustom;

    [DesignerGenerated]
    public partial class FRMTozieeList_Detail : FormCustom.AccountingBaseForm
    {
        private EntityCache.Business.Accounting.TozieList.TozieListBusiness _cls;

        private System.Collections.Generic.IEnumerable<EntityCache.Business.OrderReportBusiness> _sellList;

        private System.Collections.Generic.IEnumerable<EntityCache.Business.OrderReportBusiness> _backSellList;

        private System.Collections.Generic.IEnumerable<EntityCache.Business.ReceptionReportBusiness> _receptionList;

        private System.Collections.Generic.List<EntityCache.Business.Accounting.TozieList.TozieListTasvieReportBusiness> _listTasvie;

        public EntityCache.Business.OrderReportBusiness CurrentSell
        {
            get
            {
                return (EntityCache.Business.OrderReportBusiness)SpOrderSellReportBindingSource?.Current;
            }
        }

        public EntityCache.Business.OrderReportBusiness CurrentBackSell
        {
            get
            {
                return (EntityCache.Business.OrderReportBusiness)VSellBackBindingSource?.Current;
            }
        }

        public EntityCache.Business.ReceptionReportBusiness CurrentReception
        {
            get
            {
                return (EntityCache.Business.ReceptionReportBusiness)SpReceptionReportBindingSource?.Current;
            }
        }

        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

        private async System.Threading.Tasks.Task FillDataAsync()
        {
            try
            {
                var token = new System.Threading.CancellationTokenSource(60000).Token;
                _sellToken?.Cancel();
                _sellToken = new System.Threading.CancellationTokenSource(60000);
                var sellToken = _sellToken.Token;
                System.Threading.Tasks.Task.Run(() => LoadDataSellAsync(sellToken));

                _receptionToken?.Cancel();
                _receptionToken = new System.Threading.CancellationTokenSource(60000);
                var receptionToken = _receptionToken.Token;
                System.Threading.Tasks.Task.Run(() => LoadDataReceptionAsync(receptionToken));

                _backSellToken?.Cancel();
                _backSellToken = new System.Threading.CancellationTokenSource(60000);
                var backSellToken = _backSellToken.Token;
                System.Threading.Tasks.Task.Run(() => LoadDataBackSellAsync(backSellToken));

                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (base.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        NUNumber.Value = _cls.Number;
                        TXTDate.Text = _cls.DateSh;

                        N_H.Value = _cls.DateM.Hour;
                        N_M.Value = _cls.DateM.Minute;

                        TXTDesc.Text = _cls.Description;
                        TXTCarNO.Text = _cls.CarNumber;
                        TXTDriverName.Text = _cls.DriverName;

                        TXTDriverMob1.Text = _cls.DriverMobile1;
                        TXTDriverMob2.Text = _cls.DriverMobile2;
                    }
                    catch (System.Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async System.Threading.Tasks.Task LoadDataSellAsync(System.Threading.CancellationToken token)
        {
            try
            {
                _sellList = await _cls.GetOrderSellsAsync();

                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (base.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        SpOrderSellReportBindingSource.DataSource = _sellList?.ToSortableBindingList();
                        RefreshLables();
                    }
                    catch (System.Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                _loadSellTask?.TrySetResult(true);
            }
        }

        private async System.Threading.Tasks.Task LoadDataReceptionAsync(System.Threading.CancellationToken token)
        {
            try
            {
                _receptionList = await _cls.GetReceptionsAsync();

                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (base.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        SpReceptionReportBindingSource.DataSource = _receptionList?.ToSortableBindingList();
                        RefreshLables();
                    }
                    catch (System.Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                _loadReceptionTask?.TrySetResult(true);
            }
        }

        private async System.Threading.Tasks.Task LoadDataBackSellAsync(System.Threading.CancellationToken token)
        {
            try
            {
                _backSellList = await _cls.GetOrderBackSellsAsync();

                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (base.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        VSellBackBindingSource.DataSource = _backSellList?.ToSortableBindingList();
                        RefreshLables();
                    }
                    catch (System.Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                _loadBackSellTask?.TrySetResult(true);
            }
        }

        private async System.Threading.Tasks.Task LoadDataTasviyeAsync(System.Threading.CancellationToken token)
        {
            try
            {
                await System.Threading.Tasks.Task.WhenAll(_loadSellTask.Task, _loadBackSellTask.Task, _loadReceptionTask.Task);

                if (base.IsDisposed || token.IsCancellationRequested)
                    return;

                var sellList = new System.Collections.Generic.List<EntityCache.Business.OrderReportBusiness>();
                if (_sellList?.Any() == true)
                    sellList.AddRange(_sellList.ToList());

                if (_backSellList?.Any() == true)
                    sellList.AddRange(_backSellList.ToList());

                _listTasvie = EntityCache.Business.Accounting.TozieList.TozieListTasvieReportBusiness.GetAll(ContextGuid, _receptionList, sellList);

                while (!IsHandleCreated)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                    if (base.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        SpTozieeListTasviyeBindingSource.DataSource = _listTasvie?.ToSortableBindingList(token);
                    }
                    catch (System.Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                }));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async System.Threading.Tasks.Task InsertIntoSellGridAsync(System.Collections.Generic.List<System.Guid> seGuids)
        {
            try
            {
                System.Collections.Generic.List<EntityCache.Business.OrderReportBusiness> orderList = new System.Collections.Generic.List<EntityCache.Business.OrderReportBusiness>();

                foreach (var item in seGuids)
                {
                    var order = await EntityCache.Business.OrderBusiness.GetReportAsync(ContextGuid, item);
                    if (order != null)
                    {
                        await _cls.AddToListAsync(item, PacketParser.Entities.Document.OrderSeller);
                        orderList.Add(order);
                    }
                }

                var totalAttach = orderList.Sum(q => q.AttachmentSum);
                if (totalAttach > 0)
                {
                    if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به افزودن سندهای دریافت متصل و پیوست شده این فاکتور(ها) هستید؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        await InsertIntoReceptionGridAsync(orderList.Select(q => q.ReceptionGuid ?? System.Guid.Empty).ToList());
                    }
                }

                _sellToken?.Cancel();
                _sellToken = new System.Threading.CancellationTokenSource(60000);
                var token = _sellToken.Token;
                System.Threading.Tasks.Task.Run(() => LoadDataSellAsync(token));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async System.Threading.Tasks.Task InsertIntoBackSellGridAsync(System.Collections.Generic.List<System.Guid> bGuids)
        {
            try
            {
                foreach (var item in bGuids)
                    await _cls.AddToListAsync(item, PacketParser.Entities.Document.OrderBackSeller);

                _backSellToken?.Cancel();
                _backSellToken = new System.Threading.CancellationTokenSource(60000);
                var token = _backSellToken.Token;
                System.Threading.Tasks.Task.Run(() => LoadDataBackSellAsync(token));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async System.Threading.Tasks.Task InsertIntoReceptionGridAsync(System.Collections.Generic.List<System.Guid> receptionGuids)
        {
            try
            {
                foreach (var item in receptionGuids)
                    await _cls.AddToListAsync(item, PacketParser.Entities.Document.Reseption);

                _receptionToken?.Cancel();
                _receptionToken = new System.Threading.CancellationTokenSource(60000);
                var token = _receptionToken.Token;
                System.Threading.Tasks.Task.Run(() => LoadDataReceptionAsync(token));
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void HighlightGrid_Sell()
        {
            try
            {
                if (DGSell.RowCount == 0)
                    return;

                for (int i = 0, loopTo = DGSell.RowCount - 1; i <= loopTo; i++)
                {
                    if ((bool)DGSell[DGSellChecked.Index, i].Value)
                        DGSell.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.LightBlue;
                    else
                        DGSell.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.White;
                }
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void HighlightGrid_Reception()
        {
            try
            {
                if (DGReception.RowCount == 0)
                    return;

                for (int i = 0, loopTo = DGReception.RowCount - 1; i <= loopTo; i++)
                {
                    if ((bool)DGReception[DGReceptionChecked.Index, i].Value)
                        DGReception.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.LightBlue;
                    else
                        DGReception.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.White;
                }
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void HighlightGrid_BackSell()
        {
            try
            {
                if (DGBackSell.RowCount == 0)
                    return;

                for (int i = 0, loopTo = DGBackSell.RowCount - 1; i <= loopTo; i++)
                {
                    if ((bool)DGBackSell[DGBackSellChecked.Index, i].Value)
                        DGBackSell.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.LightBlue;
                    else
                        DGBackSell.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.White;
                }
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;

        internal System.Windows.Forms.TextBox TXTDesc;

        internal System.Windows.Forms.Label LabelX10;

        internal System.Windows.Forms.NumericUpDown N_H;

        internal System.Windows.Forms.Label Label14;

        internal System.Windows.Forms.NumericUpDown N_M;

        private DevComponents.DotNetBar.ButtonX BTNCancel;

        internal FormCustom.CurrencyTextBox.DateBoxFa TXTDate;

        private DevComponents.DotNetBar.ButtonX BTNSabt;

        internal System.Windows.Forms.Label LabelX9;

        internal System.Windows.Forms.Label LabelX8;

        internal System.Windows.Forms.NumericUpDown NUNumber;

        private DevComponents.DotNetBar.TabControl TC1;

        private DevComponents.DotNetBar.TabControlPanel tabControlPanel3;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;

        internal DevComponents.DotNetBar.Controls.DataGridViewX DGReception;

        private DevComponents.DotNetBar.TabItem TBReception;

        private DevComponents.DotNetBar.TabControlPanel tabControlPanel2;

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;

        internal DevComponents.DotNetBar.ButtonX BTNSell_List;

        internal DevComponents.DotNetBar.ButtonX BTNSell_Edit;

        internal DevComponents.DotNetBar.ButtonX BTNSell_Delete;

        internal DevComponents.DotNetBar.ButtonX BTNSell_Insert;

        internal DevComponents.DotNetBar.Controls.DataGridViewX DGSell;

        private DevComponents.DotNetBar.TabItem TBSell;

        private DevComponents.DotNetBar.TabItem tabItem4;

        internal DevComponents.DotNetBar.ButtonX BTNReception_List;

        internal DevComponents.DotNetBar.ButtonX BTNReception_Edit;

        internal DevComponents.DotNetBar.ButtonX BTNReception_Delete;

        internal DevComponents.DotNetBar.ButtonX BTNReception_Insert;

        internal System.Windows.Forms.TextBox TXTDriverName;

        internal System.Windows.Forms.Label LabelX2;

        internal System.Windows.Forms.TextBox TXTCarNO;

        internal System.Windows.Forms.Label LabelX1;

        internal System.Windows.Forms.TextBox TXTDriverMob1;

        internal System.Windows.Forms.Label LabelX3;

        internal System.Windows.Forms.TextBox TXTDriverMob2;

        internal System.Windows.Forms.Label LabelX4;

        internal System.Windows.Forms.BindingSource SpOrderSellReportBindingSource;

        internal System.Windows.Forms.BindingSource SpReceptionReportBindingSource;

        private System.Windows.Forms.Label LBLReceptionSum;

        private System.Windows.Forms.Label LBLReceptionCount;

        private System.Windows.Forms.Label LBLSellSum;

        private System.Windows.Forms.Label LBLSellCount;

        internal DevComponents.DotNetBar.ButtonX BTNRecBySell;

        private System.Windows.Forms.Label LBLBackSellSum;

        private System.Windows.Forms.Label LBLBackSellCount;

        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel1;

        private System.Windows.Forms.FlowLayoutPanel FlowLayoutPanel1;

        internal DevComponents.DotNetBar.ButtonX BTNBackSell_List;

        internal DevComponents.DotNetBar.ButtonX BTNBackSell_Edit;

        internal DevComponents.DotNetBar.ButtonX BTNBackSell_Delete;

        internal DevComponents.DotNetBar.ButtonX BTNBackSell_Add;

        internal DevComponents.DotNetBar.Controls.DataGridViewX DGBackSell;

        internal DevComponents.DotNetBar.TabItem TBBackSell;

        internal System.Windows.Forms.BindingSource VSellBackBindingSource;

        internal DevComponents.DotNetBar.ButtonX BTNBackSellBySell;

        private System.Windows.Forms.Label LBLMandehSum;

        private System.Windows.Forms.Label LBLMandeh;

        internal System.Windows.Forms.ContextMenuStrip ContextMenuStrip1;

        internal System.Windows.Forms.ToolStripMenuItem CMSelect;

        internal System.Windows.Forms.ToolStripMenuItem CMSelectAll;

        internal System.Windows.Forms.ToolStripMenuItem CMSelect_None;

        internal System.Windows.Forms.ToolStripMenuItem CMSelect_Inverse;

        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel4;

        internal DevComponents.DotNetBar.Controls.DataGridViewX DGTasviye;

        internal DevComponents.DotNetBar.TabItem TBTasviye;

        internal System.Windows.Forms.BindingSource SpTozieeListTasviyeBindingSource;

        private System.Windows.Forms.FlowLayoutPanel FlowLayoutPanel2;

        internal DevComponents.DotNetBar.ButtonX BTNPrintTasviye_A4;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.DataGridViewTextBoxColumn sumCheckDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn sumBankDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewCheckBoxColumn DGSellChecked;

        private System.Windows.Forms.DataGridViewTextBoxColumn DGSellID2;

        private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn customerFullNameDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn discountDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn totalSumDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn DGsell_Guid;

        private System.Windows.Forms.DataGridViewTextBoxColumn tafsilNameDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn SellId2Str;

        private System.Windows.Forms.DataGridViewTextBoxColumn sellSumDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn sellDiscountDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn ReceptionId2Str;

        private System.Windows.Forms.DataGridViewTextBoxColumn receptionSumNaghdDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn receptionSumHavaleDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn receptionSumCheckDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn receptionSumEnteghalDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn receptionSumDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn BackSellId2Str;

        private System.Windows.Forms.DataGridViewTextBoxColumn backSellSumDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn motalebatDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn tafsilGuidDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewCheckBoxColumn DGBackSellChecked;

        private System.Windows.Forms.DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn1;

        private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn2;

        private System.Windows.Forms.DataGridViewTextBoxColumn customerFullNameDataGridViewTextBoxColumn1;

        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn2;

        private System.Windows.Forms.DataGridViewTextBoxColumn discountDataGridViewTextBoxColumn1;

        private System.Windows.Forms.DataGridViewTextBoxColumn totalSumDataGridViewTextBoxColumn1;

        private System.Windows.Forms.DataGridViewTextBoxColumn DgBackSell_GUID;

        private System.Windows.Forms.DataGridViewCheckBoxColumn DGReceptionChecked;

        private System.Windows.Forms.DataGridViewTextBoxColumn id2DataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn1;

        private System.Windows.Forms.DataGridViewTextBoxColumn FullName;

        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn1;

        private System.Windows.Forms.DataGridViewTextBoxColumn sumNaghdDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn SumChequeSh;

        private System.Windows.Forms.DataGridViewTextBoxColumn SumHavale;

        private System.Windows.Forms.DataGridViewTextBoxColumn sumEnteghalDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn sumDataGridViewTextBoxColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn DGrec_Guid;
    }
}
