using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.User;
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business.Accounting;
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using System.Threading;
using FormCustom.Waiting;
using FormCustom.Cache;
using JallaLio;
using AccountingDal;
using AccountingDal.Settings.ApllicationSettings;
using EntityCache.Business.Report;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping;

namespace AccountingUi.User
{
    public partial class frmUserNew : FormCustom.AccountingBaseForm
    {
#if false // another version: these post status reports to a wwrNotStatus panel (ReportBusiness.GetStatusReport, AccesUIManager, Relation) that no part holds; frmUserNew.StatusInit.cs holds the kept window's status initializers
        private async Task InitOrderBackBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            // The work is queued with Task.Run, but Invoke runs the whole body back on the UI
            // thread. The pool thread only waits there until the UI thread finishes. The token can
            // stop the queued work only if it is cancelled before the task starts; once Invoke is
            // called, the report is built and added anyway. An exception thrown inside the
            // delegate comes back out of Invoke and faults the awaited task. All the
            // Init*StatusReportAsync methods below follow this same pattern.
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // Each report pairs its own title resource with the date and time formats and
                    // the access list of the same module. When adding a module, all three must
                    // match it.
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.OrderBackBuyReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.OrderBackBuyDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.OrderBackBuyTimeFormat);

                    // A null result from GetStatusReport means this report is not added to
                    // wwrNotStatus at all.
                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.OrderBackBuyStatusReportAccessList, relationType: Relation.OrderBackBuy);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitOrderPreSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.OrderPreSellReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.OrderPreSellDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.OrderPreSellTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.OrderPreSellStatusReportAccessList, relationType: Relation.OrderPreSell);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitOrderPreBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.OrderPreBuyReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.OrderPreBuyDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.OrderPreBuyTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.OrderPreBuyStatusReportAccessList, relationType: Relation.OrderPreBuy);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitOrderZayeatStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.OrderZayeatReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.OrderZayeatDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.OrderZayeatTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.OrderZayeatStatusReportAccessList, relationType: Relation.OrderZayeat);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitOrderAmaniVorodStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.OrderAmaniVorodReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.OrderAmaniVorodDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.OrderAmaniVorodTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.OrderAmaniVorodStatusReportAccessList, relationType: Relation.OrderAmaniVorod);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitOrderAmaniKhorojStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.OrderAmaniKhorojReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.OrderAmaniKhorojDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.OrderAmaniKhorojTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.OrderAmaniKhorojStatusReportAccessList, relationType: Relation.AmaniKhoroj);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitReceptionStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.ReceptionReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.ReceptionDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.ReceptionTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.ReceptionStatusReportAccessList, relationType: Relation.Reception);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitPardakhtStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.PardakhtReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.PardakhtDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.PardakhtTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.PardakhtStatusReportAccessList, relationType: Relation.Pardakht);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitSanadsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.SanadsReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.SanadDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.SanadTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.SanadStatusReportAccessList, relationType: Relation.ManualSanad);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitDepotsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // One report covers both depot gardani and resid documents. Its title joins
                    // both titles with " , ", it uses the ManualDocumentMaker date and time
                    // formats, and it is tagged with Relation.DepotGardani.
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.DepotGardaniReportTitle + " , "
                        + Accessories.Properties.Resources.ResidReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.ManualDocumentMakerDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.ManualDocumentMakerTimeFormat);

                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.DepotsStatusReportAccessList, relationType: Relation.DepotGardani);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }

        private async Task InitOtherStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
#pragma warning disable VSTHRD111 // Use .ConfigureAwait(bool)
            await Task.Run(() =>
            {
                this.Invoke((MethodInvoker)(() =>
                {
                    // The "other" report uses the SarNakh date and time formats and
                    // Relation.Sarnakh.
                    var status = EntityCache.Report.ReportBusiness.Instance.GetStatusReport(listStatus, Accessories.Properties.Resources.OtherReportTitle,
                        AccountingDal.Settings.ApllicationSettings.APPSettings.SarNakhDateFormat, AccountingDal.Settings.ApllicationSettings.APPSettings.SarNakhTimeFormat);
                    if (status != null)
                        wwrNotStatus.AccountingAddStatusReport(status, AccountingDal.AccountingData.AccessDataUI.AccesUIManager.Instance.OtherStatusReportAccessList, relationType: Relation.Sarnakh);
                }));
            }, token);
#pragma warning restore VSTHRD111 // Use .ConfigureAwait(bool)
        }
#endif

        /// <summary>
        /// Copies the status chosen in each status control into the in-memory _user only; nothing
        /// is written to storage here. The assignments run in order. If one throws (for example, a
        /// null module under UserAccess), the exception is logged and swallowed, and the modules
        /// already assigned keep their new values.
        /// </summary>
        private void SaveSanadStatusRepost()
        {
            try
            {
                #region Definitions

                // ??= creates the defaults object only when it is missing. An existing object is
                // updated in place, so properties this form does not set keep their current
                // values.
                _user.UserAccess.Sell.SanadStatusDefaultAccess ??=
                    new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderSellDefaultSanadStatusAccess();

                _user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromAccounting = ucSellFromAccounting.StatusId;
                _user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromClients = ucSellFromClients.StatusId;
                _user.UserAccess.Sell.SanadStatusDefaultAccess.StatusAfterEdit = ucSellAfterEdit.StatusId;
                // Only Sell carries the three tax submission statuses: accepted, failed and sent.
                _user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSuccess = ucSellTaxAccepted.StatusId;
                _user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterFailed = ucSellTaxFailed.StatusId;
                _user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSend = ucSellSendToTax.StatusId;

                _user.UserAccess.Buy.SanadStatusDefaultAccess ??=
                    new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderBuyDefaultSanadStatusAccess();

                _user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromAccounting = ucBuyFromAccounting.StatusId;
                _user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromClients = ucBuyFromClients.StatusId;
                _user.UserAccess.Buy.SanadStatusDefaultAccess.StatusAfterEdit = ucBuyAfterEdit.StatusId;

                _user.UserAccess.BackSell.SanadStatusDefaultAccess ??=
                    new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderBackSellDefaultSanadStatusAccess();

                _user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromAccounting = ucBackSellFromAccounting.StatusId;
                _user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromClients = ucBackSellFromClients.StatusId;
                _user.UserAccess.BackSell.SanadStatusDefaultAccess.StatusAfterEdit = ucBackSellAfterEdit.StatusId;

                _user.UserAccess.BackBuy.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderBackBuyDefaultSanadStatusAccess();
                _user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromAccounting = ucBackBuyFromAccounting.StatusId;
                _user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromClients = ucBackBuyFromClients.StatusId;
                _user.UserAccess.BackBuy.SanadStatusDefaultAccess.StatusAfterEdit = ucBackBuyAfterEdit.StatusId;

                _user.UserAccess.PishFacotr.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderPreSellDefaultSanadStatusAccess();
                _user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromAccounting = ucPishFactorFromAccounting.StatusId;
                _user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromClients = ucPishFactorFromClients.StatusId;
                _user.UserAccess.PishFacotr.SanadStatusDefaultAccess.StatusAfterEdit = ucPishFactorAfterEdit.StatusId;

                _user.UserAccess.PreBuy.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderPreBuyDefaultSanadStatusAccess();
                _user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromAccounting = ucPreBuyFromAccounting.StatusId;
                _user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromClients = ucPreBuyFromClients.StatusId;
                _user.UserAccess.PreBuy.SanadStatusDefaultAccess.StatusAfterEdit = ucPreBuyAfterEdit.StatusId;

                _user.UserAccess.Zayeat.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderZayeatDefaultSanadStatusAccess();
                _user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromAccounting = ucZayeatFromAccounting.StatusId;
                _user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromClients = ucZayeatFromClients.StatusId;
                _user.UserAccess.Zayeat.SanadStatusDefaultAccess.StatusAfterEdit = ucZayeatAfterEdit.StatusId;

                _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderAmaniVorodDefaultSanadStatusAccess();
                _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromAccounting = ucAmaniVorodFromAccounting.StatusId;
                _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromClients = ucAmaniVorodFromClients.StatusId;
                _user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.StatusAfterEdit = ucAmaniVorodAfterEdit.StatusId;

                _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.OrderAmaniKhorojDefaultSanadStatusAccess();
                _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromAccounting = ucAmaniKhorojFromAccounting.StatusId;
                _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromClients = ucAmaniKhorojFromClients.StatusId;
                _user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.StatusAfterEdit = ucAmaniKhorojAfterEdit.StatusId;

                _user.UserAccess.Reception.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.ReceptionDefaultSanadStatusAccess();
                _user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromAccounting = ucReceptionFromAccounting.StatusId;
                _user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromClients = ucReceptionFromClients.StatusId;
                _user.UserAccess.Reception.SanadStatusDefaultAccess.StatusAfterEdit = ucReceptionAfterEdit.StatusId;
                // Reception and Pardakht are the only modules here with a status for documents
                // created by the SMS parser.
                _user.UserAccess.Reception.SanadStatusDefaultAccess.StatusFromSmsParser = ucReceptionSmsParser.StatusId;

                _user.UserAccess.Pardakht.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.PardakhtDefaultSanadStatusAccess();
                _user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromAccounting = ucPardakhtFromAccounting.StatusId;
                _user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromClients = ucPardakhtFromClients.StatusId;
                _user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusAfterEdit = ucPardakhtAfterEdit.StatusId;
                _user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusFromSmsParser = ucPardakhtSmsParser.StatusId;

                _user.UserAccess.ManualSanad.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.SanadDefaultSanadStatusAccess();
                // ManualSanad has no InsertFromClients value, and Check below sets only
                // InsertFromAccounting.
                _user.UserAccess.ManualSanad.SanadStatusDefaultAccess.InsertFromAccounting = ucSanadInsert.StatusId;
                _user.UserAccess.ManualSanad.SanadStatusDefaultAccess.StatusAfterEdit = ucSanadAfterEdit.StatusId;

                _user.UserAccess.Check.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.SanadChequeDefaultSanadStatusAccess();
                _user.UserAccess.Check.SanadStatusDefaultAccess.InsertFromAccounting = ucSanadChequeInsert.StatusId;

                _user.UserAccess.AnbarGardani.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.AnbarGardaniDefaultSanadStatusAccess();
                _user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.InsertFromAccounting = ucAnbarGardaniInsert.StatusId;
                _user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.StatusAfterEdit = ucAnbarGardaniAfterEdit.StatusId;

                _user.UserAccess.Resid.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.ResidDefaultSanadStatusAccess();
                _user.UserAccess.Resid.SanadStatusDefaultAccess.InsertFromAccounting = ucResidInsert.StatusId;
                _user.UserAccess.Resid.SanadStatusDefaultAccess.StatusAfterEdit = ucResidAfterEdit.StatusId;

                _user.UserAccess.SarNakh.SanadStatusDefaultAccess ??= new PacketParser.Access.SanadStatusAccess.DefautAccess.Other.SarNakhDefaultSanadStatusAccess();
                // SarNakh uses Add and Edit in place of the InsertFromAccounting and
                // StatusAfterEdit names used by the other modules.
                _user.UserAccess.SarNakh.SanadStatusDefaultAccess.Add = ucSarNakhAdd.StatusId;
                _user.UserAccess.SarNakh.SanadStatusDefaultAccess.Edit = ucSarNakhEdit.StatusId;

                #endregion

            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        private CancellationTokenSource _loadCashierToken = new CancellationTokenSource();

        public frmUserNew(string contextGuid,UserAccBusiness user, bool isAdd, string version, SqlMaliYears maliYear, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                _current = maliYear;
                Access = menu;
                _version = version;
                _user = user;
                // Both grids get the application font after InitializeComponent has created them.
                FormExtentions.Initialize(DGrid, APPSettings.Font);
                FormExtentions.Initialize(DGTafsilLevel, APPSettings.Font);
                if (isAdd)
                {
                    // In add mode the user passed in is discarded and replaced by a fresh group
                    // with a new Guid.
                    _user = new UserAccBusiness(contextGuid, Guid.NewGuid());
                    // The cashier grid and both cashier buttons start disabled for a new group. In
                    // edit mode they keep their designer state.
                    DGrid.Enabled = btnSelectCashier.Enabled = btnAddCashier.Enabled = false;
                    Text = "تعریف گروه کاربری";
                }
                else
                {
                    Text = "ویرایش گروه کاربری";
                } 
                #region گروه بندی

                // The grouping control receives the same context Guid that is passed to the base
                // form.
                UC_Groupping.SetContextGuid(contextGuid);

                #endregion

                #region بارگذاری اطلاعات

                _originalObject = new UserAccBusiness(contextGuid);
                try
                {
                    // MapAsync is not awaited, so this catch only sees exceptions thrown before
                    // its first await. Any later failure is left on the discarded task. Mapping
                    // into _originalObject also overlaps with FillDataAsync started just below, so
                    // neither may assume the other has finished.
                    _ = UserAccMapper.Instance.MapAsync(ContextGuid, _user, _originalObject);
                }
                catch (Exception exx)
                {
                    Serilog.Log.Error(exx, "");
                }

                // Task.Run unwraps the async lambda, so Waiter gets a task that completes only
                // when FillDataAsync has finished, not when it first yields.
                _ = new Waiter("در حال بارگذاری اطلاعات...", this, Task.Run(() => FillDataAsync()));

                #endregion
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        private void lblPublicInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // Exactly one settings panel is visible at a time. Each click handler shows its
                // own panel and hides the other eight, so a new panel has to be hidden in every
                // handler.
                pnlPublicInfo.Visible = true;
                pnlProductInfo.Visible = pnlHesabInfo.Visible = pnlOtherSetting.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        private void lblProductInfo_Click(object sender, EventArgs e)
        {
            try
            {
                pnlProductInfo.Visible = true;
                pnlPublicInfo.Visible = pnlHesabInfo.Visible = pnlOtherSetting.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        private void lblHesabInfo_Click(object sender, EventArgs e)
        {
            try
            {
                pnlHesabInfo.Visible = true;
                pnlProductInfo.Visible = pnlPublicInfo.Visible = pnlOtherSetting.Visible = false;
                pnlOrderSetting.Visible = pnlKhazaneSetting.Visible = pnlSanadSetting.Visible = false;
                pnlDepotSetting.Visible = pnlSanadStatusAccess.Visible = pnlCurrency.Visible = false;
            }
            catch (Exception ex) { Serilog.Log.Error(ex, ""); }
        }

        private void lblPublicInfo_MouseEnter(object sender, EventArgs e)
        {
            ((Label)sender).ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
        }
    }
}
