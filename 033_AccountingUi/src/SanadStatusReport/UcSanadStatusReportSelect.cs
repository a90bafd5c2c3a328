/*
 * Lets the user pick a SanadStatusReportBusiness entry for the document in Data, and reports a new
 * Id2 when the user changes the pick. InitAsync stores the context, starts SetAccessAsync without
 * awaiting it, and fetches the entries. It then waits for the window handle and binds a
 * name-sorted copy on the UI thread. SetAccessAsync enables or disables the combo from the current
 * cashier's access for Data.AsType. Selection changes flow through the binding source's
 * CurrentChanged handler, and the button opens the main form and then reruns InitAsync.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using PacketParser;
using PacketParser.Access;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadStatusReport
{
    public partial class UcSanadStatusReportSelect : UserControl, IHasContext
    {
        /// <summary>
        /// Holds the fetched list as returned, without the placeholder entry; GetStatusId and the
        /// empty check in InitAsync read this list, not the bound one.
        /// </summary>
        private IEnumerable<SanadStatusReportBusiness>? _sanadList;


        /// <summary>
        /// Kept so that a reload after the button click reselects the id first passed to InitAsync.
        /// </summary>
        private int? oldStatusId;

        public string ContextGuid { get; private set; }
        public IHasSanadStatusReport Data { get; private set; }
        public SanadStatusReportBusiness Current { get; private set; }

        public async Task InitAsync(string contextGuid, int? statusId, IHasSanadStatusReport data)
        {
            try
            {
                ContextGuid = contextGuid;
                Data = data;
                oldStatusId = statusId;
                // Not awaited, so the access check runs alongside the fetch below. Both it and the
                // empty-list branch write cmbSanadType.Enabled, so whichever posted delegate runs
                // last decides.
                Task.Run(SetAccessAsync);


                // Deleted documents are fetched with ENAction.UpdateStatus; every other
                // ChangeStatus uses ENAction.UpdateInfo.
                _sanadList = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, data.AsType,
                    data.ChangeStatus == EntityChangeSt.Deleted ? ENAction.UpdateStatus : ENAction.UpdateInfo, true);

                var internalList = _sanadList?.ToList() ?? new List<SanadStatusReportBusiness>();
                // Adds a "[انتخاب نشده]" placeholder with an empty Guid only when no fetched entry
                // already has one, so there is never a second one.
                if (internalList.All(q => q.Guid != Guid.Empty))
                {
                    internalList.Add(new SanadStatusReportBusiness(contextGuid)
                        { AsType = Document.NULL, Guid = Guid.Empty, Name = PacketParser.Utilities.GetTranslate("[انتخاب نشده]") });
                }

                while (this.IsDisposed == false && this.IsHandleCreated == false) await Task.Delay(100);
                // BeginInvoke needs a created handle, so the loop above polls every 100 ms until
                // one exists or the control is disposed.
                if (this.IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed) return;
                    try
                    {
                        // An empty or null fetch disables the combo, leaves the old binding in
                        // place and never shows the placeholder.
                        if (_sanadList?.Any() != true)
                        {
                            cmbSanadType.Enabled = false;
                        }
                        else
                        {
                            SanadStatusReportBindingSource.DataSource = internalList
                                ?.OrderBy(q => q.Name)
                                .ToSortableBindingList();

                            // A null or non-positive statusId compares false, so the first item by
                            // name stays selected.
                            if (statusId > 0) cmbSanadType.SelectedValue = statusId.Value;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task SetAccessAsync()
        {
            try
            {
                if (this.IsDisposed) return;

                // A missing cashier or missing access throws; the outer catch logs it and leaves
                // Enabled as it was.
                var access = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid) ?? throw new ArgumentNullException())
                              .GetUserAccessAsync() ??
                          throw new ArgumentNullException();

                while (this.IsDisposed == false && this.IsHandleCreated == false)
                    await Task.Delay(100);
                if (this.IsDisposed) return;
                BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed) return;
                    try
                    {
                        // Document types not listed here leave the combo's Enabled state
                        // unchanged.
                        switch (Data.AsType)
                        {
                            case Document.Pardakht:
                                cmbSanadType.Enabled = access.Pardakht.Pardakht_ChangeStatusSanad;
                                break;
                            case Document.Reception:
                                cmbSanadType.Enabled = access.Reception.Reception_ChangeStatusSanad;
                                break;
                            case Document.Sell:
                                cmbSanadType.Enabled = access.Sell.Sell_ChangeStatusSanad;
                                break;
                            case Document.BackBuy:
                                cmbSanadType.Enabled = access.BackBuy.BackBuy_ChangeStatusSanad;
                                break;
                            case Document.Buy:
                                cmbSanadType.Enabled = access.Buy.Buy_ChangeStatusSanad;
                                break;
                            case Document.BackSell:
                                cmbSanadType.Enabled = access.BackSell.BackSell_ChangeStatusSanad;
                                break;
                            case Document.PishFactor:
                                cmbSanadType.Enabled = access.PishFacotr.PishFactor_ChangeStatusSanad;
                                break;
                            case Document.Zayeat:
                                cmbSanadType.Enabled = access.Zayeat.Zayeat_ChangeStatusSanad;
                                break;
                            case Document.AmaniVarede:
                                cmbSanadType.Enabled = access.AmaniVarede.AmaniVarede_ChangeStatusSanad;
                                break;
                            case Document.AmaniSadere:
                                cmbSanadType.Enabled = access.AmaniSadere.AmaniSadere_ChangeStatusSanad;
                                break;
                            case Document.PreBuy:
                                cmbSanadType.Enabled = access.PreBuy.PreBuy_ChangeStatusSanad;
                                break;
                            case Document.GardeshAnbar:
                                cmbSanadType.Enabled = access.AnbarGardani.AnbarGardani_ChangeStatusSanad;
                                break;
                            case Document.ResidTahvil:
                                cmbSanadType.Enabled = access.Resid.Resid_Tahvil_ChangeStatusSanad;
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Returns 0 when nothing was fetched. With exactly one fetched entry it returns that
        /// entry's Id without reading the combo. Otherwise it parses SelectedValue, with null read
        /// as "0"; for example, a selected value of 5 gives "5" and then 5. Errors are logged and
        /// rethrown.
        /// </summary>
        public short GetStatusId()
        {
            try
            {
                if (_sanadList?.Any() != true)
                    return 0;
                if (_sanadList?.Count() <= 1)
                    return (short)_sanadList.First().Id;

                return (cmbSanadType.SelectedValue ?? 0).ToString().ParseToShort();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Raised with the value from Data.NextId2Async; the returned task is not awaited.
        /// </summary>
        public event Func<int, Task> OnId2Changed;

        public UcSanadStatusReportSelect()
        {
            InitializeComponent();
        }

        private async void SanadStatusReportBindingSource_CurrentChanged(object? sender, EventArgs e)
        {
            try
            {
                Current = (SanadStatusReportBusiness)SanadStatusReportBindingSource.Current;
                // Requiring focus means only user changes raise the event; binding in InitAsync
                // runs while the combo is unfocused. Entries with Id 0 or less are also skipped.
                if (cmbSanadType.Focused && Current?.Id > 0 && Data != null)
                {
                    var id = await Data.NextId2Async((short)Current.Id);
                    OnId2Changed?.Invoke(id);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnStartNode_OnClick(object? sender, EventArgs e)
        {
            try
            {
                if (Data == null) return;
                // Waits for the form to close, then reloads the list and reselects oldStatusId.
                await new frmSanadStatusReportMain(ContextGuid, false, Data.AsType).ShowAsync(this.FindForm());
                await InitAsync(ContextGuid, oldStatusId, Data);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
