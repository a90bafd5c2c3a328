/*
 * Shows a print-options dialog for a report. The user picks a paper size and whether to print the
 * checked items, the unchecked items or all items of the list passed in, then chooses design,
 * preview or direct print. Each of those three handlers asks PrintV6.ReportGenerator for a report
 * object matching ReportType and Paper, fills it with the filtered list, SanadGuid and
 * report-specific data, runs the chosen action and closes the form. Paper and GetList read the
 * radio buttons at click time, so the choices the user makes after SetUi sets them up are what
 * reach the report. Closing the form disposes it through the FormClosed handler.
 */
using FormCustom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using static PacketParser.Utilities;

namespace AccountingUi.Report
{
    public partial class frmOptionalPrint : AccountingBaseForm
    {
        #region Prop

        /// <summary>
        /// Set by Dispose so that a second call returns early; also feeds the IsDisposed property
        /// below.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Maps the paper radio buttons to a print type and is read fresh at each button click. A4
        /// is the fallback when neither A5 nor 8cm is checked; A5 is tested first, then 8cm yields
        /// ZoneH.
        /// </summary>
        public ENPrintType Paper
        {
            get
            {
                ENPrintType res = ENPrintType.A4;
                if (RBtnA5.Checked)
                {
                    res = ENPrintType.A5;
                }
                else if (RBtn8cm.Checked)
                {
                    res = ENPrintType.ZoneH;
                }
                return res;
            }
        }

        /// <summary>
        /// Items handed in by the caller, kept as given; it may be null, and every reader below
        /// guards it with ?. or ??.
        /// </summary>
        private IEnumerable<IHasIsChecked> _list;
        /// <summary>
        /// Filters _list by the print-scope radio buttons: checked items, unchecked items, or the
        /// whole list when neither of those is chosen. The Where calls are deferred, so the filter
        /// runs again each time the result is enumerated; a null _list gives null.
        /// </summary>
        private IEnumerable<IHasIsChecked> GetList
        {
            get
            {
                try
                {
                    if (rbtnPrintSelected.Checked)
                    {
                        return _list?.Where(q => q.IsChecked);
                    }
                    if (rbtnPrintNotSelected.Checked)
                    {
                        return _list?.Where(q => q.IsChecked == false);
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception,"");
                }

                // Reached for the all-items option and after a logged exception, returning the
                // unfiltered list.
                return _list;
            }
        }

        /// <summary>
        /// Passed to the report only when it is non-null and not Guid.Empty; the account-sum report
        /// types also query with it, using Guid.Empty when it is null.
        /// </summary>
        public Guid? SanadGuid { get; private set; }

        public StiType ReportType { get; private set; }

        /// <summary>
        /// Id returned by StimulQueryBusiness.SaveAsync for the final-list reports; it stays 0
        /// until a save succeeds and is reused when a later click has an empty list.
        /// </summary>
        public int RefrencedId { get; private set; }

        /// <summary>
        /// Hides the base property so that a form whose Dispose override has run reports as
        /// disposed even if the base flag is not set.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        #endregion




        #region Utilities        

        /// <summary>
        /// Prepares the controls from ReportType and _list; the constructor calls it after
        /// assigning those fields, because the counts read _list.
        /// </summary>
        private void SetUi()
        {
            try
            {
                switch (ReportType)
                {
                    case StiType.SenadDaemiTafsili:
                    case StiType.DaemHesabDateAmount:
                        // The 8cm paper is not offered for these two report types.
                        RBtn8cm.Enabled = false;
                        break;
                }
                // Resets the scope to all items, so GetList returns the full list unless the user
                // changes it.
                rbtnPrintAll.Checked = true;
                // Counts shown in the option texts. For example, five items with two checked give
                // 2, 3 and 5, and a null list gives 0 for each.
                var selectedCount = _list?.Count(q => q.IsChecked) ?? 0;
                var notSelectedCount = _list?.Count(q => !q.IsChecked) ?? 0;
                var allCount = _list?.Count() ?? 0;
                rbtnPrintSelected.Text = GetTranslate($"چاپ داده های انتخاب شده - {selectedCount} مورد");
                rbtnPrintNotSelected.Text = GetTranslate($"چاپ داده های انتخاب نشده - {notSelectedCount} مورد");
                rbtnPrintAll.Text = GetTranslate($"چاپ همه داده ها - {allCount} مورد");
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
        }

        #endregion

        #region Event

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Repeated calls, such as one from the FormClosed handler and a later one from the
                // framework, return here without disposing twice.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
            
        }
        /// <summary>
        /// When handleListPrint is false the scope panel is disabled, and SetUi leaves rbtnPrintAll
        /// checked, so the whole list is printed. InitializeComponent must run before SetUi, which
        /// touches the controls.
        /// </summary>
        public frmOptionalPrint(string contextGuid, StiType reportType, IEnumerable<IHasIsChecked> list, Guid? sanadGuid = null, bool handleListPrint = true) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _list = list;
                ReportType = reportType;
                SanadGuid = sanadGuid;
                panelEx3.Enabled = handleListPrint;
                SetUi();
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
        }

        private void frmOptionalPrint_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form as soon as it closes, which each action handler triggers by
            // calling Close.
            Dispose(true);
        }
        /// <summary>
        /// Builds the report and opens its designer. If saving the final-list ids fails, it shows
        /// the returned info and returns, leaving this form open; otherwise it closes after
        /// DesignAsync completes.
        /// </summary>
        private async void btnDesign_OnClick(object sender, EventArgs e)
        {
            try
            {
                var cls = await PrintV6.ReportGenerator.GetFactoryAsync(ContextGuid, ReportType, Paper);
                cls.ListData = new List<object>();
                if ((SanadGuid ?? Guid.Empty) != Guid.Empty)
                {
                    cls.SanadGuid = SanadGuid.Value;
                }

                var list = GetList;
                // FinalListCheque gets no rows in ListData; like FinalList, it is given the saved
                // reference id instead.
                if (list != null && list.Any() && ReportType != StiType.FinalListCheque)
                {
                    foreach (var model in list)
                    {
                        cls.ListData.Add(model);
                    }
                }

                switch (ReportType)
                {
                    case StiType.FinalList:
                    case StiType.FinalListCheque:
                        if (list != null && list.Any())
                        {
                            // Saves the Guids of the filtered items and takes the returned value
                            // as the reference id the report uses.
                            var save = await StimulQueryBusiness.SaveAsync(ContextGuid, list.Select(p =>p.Guid));
                            if (save.HasError)
                            {
                                await this.ShowReturnedSavedFuncInfoAsync(save);
                                return;
                            }

                            RefrencedId = save.value;
                        }
                        // Also runs when the list is empty, passing whatever RefrencedId already
                        // holds, which is 0 on first use.
                        cls.RefrenceId = RefrencedId;


                        break;
                    case StiType.SenadDaemiTafsili:
                    case StiType.DaemHesabDateAmount:
                        // Sums the account for SanadGuid. The report gets the absolute value
                        // formatted with group separators, so -1234567 becomes 1,234,567 under a
                        // comma-grouping culture. Tashkhis takes the first label when the sum is
                        // positive and the second for zero or negative.
                        var account = await AccountBusiness.GetAccountSumAsync(ContextGuid, null, SanadGuid ?? Guid.Empty, true);
                        cls.DictionaryVariable = new Dictionary<string, string>
                        {
                            {"Account",Math.Abs(account).ToString("N0")},
                            {"Tashkhis",account>0? GetTranslate("بس"):GetTranslate("بد") }
                        };

                        break;
                }
                await cls.DesignAsync();
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        /// <summary>
        /// Same preparation as btnDesign_OnClick, ending in a print preview owned by this form
        /// instead of the designer.
        /// </summary>
        private async void btnPrintPreview_OnClick(object sender, EventArgs e)
        {
            try
            {
                var cls = await PrintV6.ReportGenerator.GetFactoryAsync(ContextGuid, ReportType, Paper);
                cls.ListData = new List<object>();
                if ((SanadGuid ?? Guid.Empty) != Guid.Empty)
                {
                    cls.SanadGuid = SanadGuid.Value;
                }

                var list = GetList;
                
                
                // Enumerating here and again below re-runs the deferred filter from GetList
                // against the current IsChecked values.
                if (list != null && list.Any() && ReportType != StiType.FinalListCheque)
                {
                    foreach (var model in list)
                    {
                        cls.ListData.Add(model);
                    }
                }

                switch (ReportType)
                {
                    case StiType.FinalList:
                    case StiType.FinalListCheque:
                        if (list != null && list.Any())
                        {
                            var save = await StimulQueryBusiness.SaveAsync(ContextGuid, list.Select(p =>p.Guid));
                            if (save.HasError)
                            {
                                await this.ShowReturnedSavedFuncInfoAsync(save);
                                return;
                            }

                            RefrencedId = save.value;
                        }
                        cls.RefrenceId = RefrencedId;


                        break;
                    case StiType.SenadDaemiTafsili:
                    case StiType.DaemHesabDateAmount:
                        var account = await AccountBusiness.GetAccountSumAsync(ContextGuid, null, SanadGuid ?? Guid.Empty, true);
                        cls.DictionaryVariable = new Dictionary<string, string>
                        {
                            {"Account",Math.Abs(account).ToString("N0")},
                            {"Tashkhis",account>0? GetTranslate("بس"):GetTranslate("بد") }
                        };

                        break;
                }
                await cls.PrintPreviewAsync(this);
                Close();

                
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        /// <summary>
        /// Same preparation as btnDesign_OnClick, ending in a direct print through PrintAsync.
        /// </summary>
        private async void btnPrint_OnClick(object sender, EventArgs e)
        {
            try
            {
                var cls = await PrintV6.ReportGenerator.GetFactoryAsync(ContextGuid, ReportType, Paper);
                cls.ListData = new List<object>();
                if ((SanadGuid ?? Guid.Empty) != Guid.Empty)
                {
                    cls.SanadGuid = SanadGuid.Value;
                }

                var list = GetList;
                
                
                if (list != null && list.Any() && ReportType != StiType.FinalListCheque)
                {
                    foreach (var model in list)
                    {
                        cls.ListData.Add(model);
                    }
                }

                switch (ReportType)
                {
                    case StiType.FinalList:
                    case StiType.FinalListCheque:
                        if (list != null && list.Any())
                        {
                            var save = await StimulQueryBusiness.SaveAsync(ContextGuid, list.Select(p =>p.Guid));
                            if (save.HasError)
                            {
                                await this.ShowReturnedSavedFuncInfoAsync(save);
                                // Returning here skips PrintAsync and Close, so the user can retry
                                // from the same dialog.
                                return;
                            }

                            RefrencedId = save.value;
                        }
                        cls.RefrenceId = RefrencedId;

                        break;
                    case StiType.SenadDaemiTafsili:
                    case StiType.DaemHesabDateAmount:
                        var account = await AccountBusiness.GetAccountSumAsync(ContextGuid, null, SanadGuid ?? Guid.Empty, true);
                        cls.DictionaryVariable = new Dictionary<string, string>
                        {
                            {"Account",Math.Abs(account).ToString("N0")},
                            {"Tashkhis",account>0? GetTranslate("بس"):GetTranslate("بد") }
                        };

                        break;
                }
                await cls.PrintAsync(this);
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Marks the result as Cancel before closing, so a caller using ShowDialog can tell
                // the dialog was dismissed.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
        }


        private void frmOptionalPrint_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Escape takes the same path as clicking Cancel.
                        btnCancel.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }
        }

        #endregion
    }
}
