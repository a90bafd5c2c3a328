/*
 * Runs a data rebuild for the main form, checks the accounting data for inconsistencies, and shows
 * an error form for each kind of problem it finds. Most of the fix-up and check work is started at
 * once with Task.Run. For the Bama source, three repair routines and about two dozen checks run.
 * Other sources run a single schema update and only the account-level error views. Every result
 * and exception is collected in one ReturnedSaveFuncInfo, which the finally block shows to the
 * user. Any error forms are posted to the UI thread, shown as modal dialogs, and then the
 * application exits.
 */
using AccountingDal.Fendador;
using AccountingUi.Bazsazi;
using static AccountingUi.Bazsazi.BazsaziDataBaje;
using AccountingUi.EntitiesForDisplay;
using AccountingUi.Hesab;
using AccountingUi.Hesab.ErrorForms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        /// <summary>
        /// The caller's token is checked at several points, together with IsDisposed. A cancelled
        /// token or a closed form makes the method return quietly. Early returns still pass through
        /// the finally block, which checks the same condition, so nothing is displayed in that
        /// case.
        /// </summary>
        public async Task BazsazyDataAsync(CancellationToken token)
        {
            // The using declaration disposes the monitor when the method leaves, on every path
            // including early returns and exceptions.
            using var jaegerMonitor = new JaegerMonitor(timeout: 60000);
            // Gathers messages, errors and sub-results from every step. The success message and
            // the final display both depend on its HasError flag.
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new();
            try
            {
                // The inner try records any exception into returnedSaveFuncInfo. The outer finally
                // reports it, so a failure in any step still ends in a user message.
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    // Each entry holds an error form, a short number and a state. The forms are
                    // shown later in the order they are added here, not sorted by the number.
                    var list = new List<Tuple<Form, short, ReturnedState>>();

                    // These stay null unless their source branch assigns them. Later code only
                    // touches the two cheque tasks inside matching Bama checks.
                    Task<ReturnedSaveFuncInfo>? writeFirstPaymentData = null;
                    Task<ReturnedSaveFuncInfo>? sanadFarazmAndEmamAndItem = null;
                    Task<ReturnedSaveFuncInfo>? bazsaziChequePayment = null;

                    // Awaited before any parallel work starts. ConfigureAwait(true) resumes on the
                    // UI context, so later reads of form members such as IsDisposed stay on that
                    // thread.
                    var decompresCashe = await FileInfoBusiness.DecompressZipedImagesAsync(ContextGuid, system).ConfigureAwait(true);
                    returnedSaveFuncInfo.AddReturnedValue(decompresCashe, memberName: nameof(BazsazyDataAsync));

                    // For Bama, the three repair routines run at the same time on pool threads.
                    // Each one returns its own ReturnedSaveFuncInfo to merge later.
                    if (_source == ENSource.Bama)
                    {
                        writeFirstPaymentData = Task.Run(() => PardakhtBusiness.FixDataAsync(ContextGuid, token, system));
                        sanadFarazmAndEmamAndItem = Task.Run(() => ChequeMOperationBusiness.FixDataAsync(ContextGuid, system, token));
                        bazsaziChequePayment = Task.Run(() => ChequeShOperationBusiness.FixDataAsync(ContextGuid, system, token));
                    }
                    else
                    {
                        var factory = new BazsaziFactoryBaje();

                        // For any other source, only writeFirstPaymentData is set. The two cheque
                        // tasks stay null, which is why waiting on them is limited to Bama.
                        writeFirstPaymentData = Task.Run(() => factory.Get(ContextGuid, token).UpdateDatabaseSchemaAsync(true, true, true, system, false));
                    }

                    // The four account-structure error views start for every source and run
                    // alongside the repair tasks.
                    var kol = Task.Run(() => KolErrorView.KolErrorViewAsync(ContextGuid, system, token));
                    var moeen = Task.Run(() => MoeinErrorView.MoeinErrorViewAsync(ContextGuid, system, token));
                    var tafsil = Task.Run(() => TafsilErrorView.TafsilErrorViewAsync(ContextGuid, token));
                    var tafsilGroup = Task.Run(() => TafsilGroupErrorView.TafsilGroupErrorViewAsync(ContextGuid, system, token));

                    // The check tasks below start only for Bama. Elsewhere they stay null, their
                    // results stay null or false, and none of their forms are added.
                    Task<List<DocumentWithoutSanadViewModel>>? documentCheckTask = null;
                    Task<List<SanadWithoutDocumentViewModel>>? sanadCheckTask = null;
                    Task<bool>? tafsilBalanceTask = null;
                    Task<List<clsMoghayerat22>>? cl22Task = null;
                    Task<List<clsMoghayerat23>>? cl23Task = null;
                    Task<List<clsMoghayerat24>>? cl24Task = null;
                    Task<List<clsMoghayerat25>>? cl25Task = null;
                    Task<List<clsMoghayerat27>>? cl27Task = null;
                    Task<List<clsMoghayerat28>>? cl28Task = null;
                    Task<List<MoghayeratChequeAvalDoreModel>>? moghayerChqAvalDoreTask = null;
                    Task<IEnumerable<ViewSanadDetailBusiness>>? viewSanadDetailTask = null;
                    Task<List<clsMoghayeratOrder>>? moghayeratOrderTask = null;
                    Task<List<clsMoghayerat32>>? mogh32Task = null;
                    Task<List<PrdAnbarGardaniReportBusiness>>? prdAnbarGardaniTask = null;
                    Task<List<ChequeMOperationBusiness>>? clsMoghayerat34Task = null;
                    Task<List<clsMoghayerat35>>? moghayerat35Task = null;
                    Task<List<clsMoghayerat36>>? moghayerat36Task = null;
                    Task<List<clsMoghayerat37>>? moghayerat37Task = null;
                    Task<List<clsMoghayerat38>>? moghayerat38Task = null;
                    Task<List<clsMoghayerat39>>? moghayerat39Task = null;
                    Task<List<clsMoghayerat40>>? moghayerat40Task = null;
                    Task<List<clsMoghayerat41>>? moghayerat41Task = null;
                    Task<List<clsMoghayerat42>>? moghayerat42Task = null;
                    Task<List<ProductCompactBusiness>>? clsMoghayerat43Task = null;
                    Task<List<clsMoghayerat44>>? moghayerat44Task = null;
                    Task<List<ProductCompactBusiness>>? clsMoghayerat45Task = null;

                    // All of these checks are started before any is awaited, so they run
                    // concurrently with the repairs and the error views.
                    if (_source == ENSource.Bama)
                    {
                        documentCheckTask = Task.Run(() => DocumentWithoutSanadViewModel.GetAllAsync(ContextGuid));
                        sanadCheckTask = Task.Run(() => SanadWithoutDocumentViewModel.GetAllAsync(ContextGuid));
                        tafsilBalanceTask = Task.Run(() => clsMoghayerat21.HasMoghayeratAsync(ContextGuid));
                        cl22Task = Task.Run(() => clsMoghayerat22.GetAllAsync(ContextGuid));
                        cl23Task = Task.Run(() => clsMoghayerat23.GetAllAsync(ContextGuid));
                        cl24Task = Task.Run(() => clsMoghayerat24.GetAllAsync(ContextGuid));
                        cl25Task = Task.Run(() => clsMoghayerat25.GetAllAsync(ContextGuid));
                        cl27Task = Task.Run(() => clsMoghayerat27.GetAllAsync(ContextGuid));
                        cl28Task = Task.Run(() => clsMoghayerat28.GetAllAsync(ContextGuid));
                        moghayerChqAvalDoreTask = Task.Run(() => ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(ContextGuid, token));
                        viewSanadDetailTask = Task.Run(() => ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(ContextGuid, CancellationToken.None));
                        moghayeratOrderTask = Task.Run(() => clsMoghayeratOrder.GetAllAsync(ContextGuid));
                        mogh32Task = Task.Run(() => clsMoghayerat32.GetAllAsync(ContextGuid));
                        prdAnbarGardaniTask = Task.Run(() => PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(ContextGuid, token));
                        moghayerat35Task = Task.Run(() => clsMoghayerat35.GetAllAsync(ContextGuid));
                        moghayerat36Task = Task.Run(() => clsMoghayerat36.GetAllAsync(ContextGuid));
                        moghayerat37Task = Task.Run(() => clsMoghayerat37.GetAllAsync(ContextGuid));
                        moghayerat38Task = Task.Run(() => clsMoghayerat38.GetAllAsync(ContextGuid));
                        moghayerat39Task = Task.Run(() => clsMoghayerat39.GetAllAsync(ContextGuid));
                        moghayerat40Task = Task.Run(() => clsMoghayerat40.GetAllAsync(ContextGuid));
                        moghayerat41Task = Task.Run(() => clsMoghayerat41.GetAllAsync(ContextGuid));
                        moghayerat42Task = Task.Run(() => clsMoghayerat42.GetAllAsync(ContextGuid));
                        clsMoghayerat43Task = Task.Run(() => ProductCompactBusiness.GetAllAttributeConflictAsync(ContextGuid, token));
                        moghayerat44Task = Task.Run(() => clsMoghayerat44.GetAllAsync(ContextGuid));
                        clsMoghayerat45Task = Task.Run(() => ProductCompactBusiness.GetAllAttributeRelationConflictAsync(ContextGuid, token));
                    }

                    // Waits for the main repair and three of the error views. tafsilGroup is not
                    // included here and is awaited on its own further down. An exception from any
                    // of these four tasks is thrown here and handled by the catch.
                    await Task.WhenAll(writeFirstPaymentData, kol, moeen, tafsil);

                    if (IsDisposed || token.IsCancellationRequested) return;

                    if (_source == ENSource.Bama)
                    {
                        // In this branch both cheque tasks are non-null. Once they finish, reading
                        // .Result below cannot block.
                        await Task.WhenAll(bazsaziChequePayment, sanadFarazmAndEmamAndItem);

                        returnedSaveFuncInfo.AddReturnedValue(bazsaziChequePayment.Result);
                        returnedSaveFuncInfo.AddReturnedValue(sanadFarazmAndEmamAndItem.Result);

                        // This check starts only after both cheque repairs have completed, so it
                        // reads the cheque data as those repairs left it.
                        clsMoghayerat34Task = Task.Run(() => ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(ContextGuid, token));
                    }

                    if (IsDisposed || token.IsCancellationRequested) return;

                    // The task has already finished at the earlier WhenAll, so this await just
                    // returns its result.
                    var firstPaymentResult = await writeFirstPaymentData;
                    returnedSaveFuncInfo.AddReturnedValue(firstPaymentResult);

                    if (_source == ENSource.Bama)
                    {
                        // For Bama, the stored rebuild result is read and then written back with
                        // the current time and the main repair's outcome. The outcome of the save
                        // is also recorded.
                        var bazsaziResult = await LocalSettingBusiness.GetBazsaziResultAsync(ContextGuid);
                        bazsaziResult.LastDate = DateTime.Now;
                        bazsaziResult.Result = firstPaymentResult;

                        returnedSaveFuncInfo.AddReturnedValue(await LocalSettingBusiness.SetBazsaziResultAsync(ContextGuid, bazsaziResult));
                    }

                    // kol, moeen and tafsil are already complete. tafsilGroup may still be running
                    // and is waited on here.
                    var kolInfo = await kol;
                    var moeinInfo = await moeen;
                    var tafsilInfo = await tafsil;
                    var tafsilGroupInfo = await tafsilGroup;
                    ReturnedSaveFuncInfoWithValue<List<ProductErrorView>> productInfo = new();
                    List<DocumentWithoutSanadViewModel>? documentCheck = null;
                    List<SanadWithoutDocumentViewModel>? sanadCheck = null;
                    // Defaults to false, so frmMoghayerat21 is added only when the Bama check
                    // reports a mismatch.
                    bool tafsilBalance1 = false;
                    List<clsMoghayerat22> cl22 = null;
                    List<clsMoghayerat23> cl23 = null;
                    List<clsMoghayerat24> cl24 = null;
                    List<clsMoghayerat25> cl25 = null;
                    // A single object rather than a list. It is fetched directly inside the Bama
                    // branch below and was not started with the other tasks.
                    clsMoghayerat26? cl26 = null;
                    List<clsMoghayerat27> cl27 = null;
                    List<clsMoghayerat28> cl28 = null;
                    List<MoghayeratChequeAvalDoreModel>? moghayerChqAvalDore = null;
                    IEnumerable<ViewSanadDetailBusiness>? viewSanadDetail = null;
                    List<clsMoghayeratOrder>? moghayeratOrder = null;
                    List<clsMoghayerat32>? mogh32 = null;
                    List<PrdAnbarGardaniReportBusiness> prdAnbarGardani = null;
                    List<ChequeMOperationBusiness> clsMoghayerat34 = null;
                    List<clsMoghayerat35> moghayerat35 = null;
                    List<clsMoghayerat36> moghayerat36 = null;
                    List<clsMoghayerat37> moghayerat37 = null;
                    List<clsMoghayerat38> moghayerat38 = null;
                    List<clsMoghayerat39> moghayerat39 = null;
                    List<clsMoghayerat40> moghayerat40 = null;
                    List<clsMoghayerat41> moghayerat41 = null;
                    List<clsMoghayerat42> moghayerat42 = null;
                    List<ProductCompactBusiness> clsMoghayerat43 = null;
                    List<clsMoghayerat44> moghayerat44 = null;
                    List<ProductCompactBusiness> clsMoghayerat45 = null;

                    if (_source == ENSource.Bama)
                    {
                        // Each await returns a finished or still-running check result in a fixed
                        // order. A failure in any of them throws into the catch, and no forms are
                        // shown.
                        documentCheck = await documentCheckTask;
                        sanadCheck = await sanadCheckTask;
                        tafsilBalance1 = await tafsilBalanceTask;
                        cl22 = await cl22Task;
                        cl23 = await cl23Task;
                        cl24 = await cl24Task;
                        cl25 = await cl25Task;
                        // Awaited inline, so this query starts only after the previous results
                        // have been collected.
                        cl26 = await clsMoghayerat26.GetAsync(ContextGuid);
                        cl27 = await cl27Task;
                        cl28 = await cl28Task;
                        moghayerChqAvalDore = await moghayerChqAvalDoreTask;
                        viewSanadDetail = await viewSanadDetailTask;
                        moghayeratOrder = await moghayeratOrderTask;
                        mogh32 = await mogh32Task;
                        prdAnbarGardani = await prdAnbarGardaniTask;
                        // Set only in the Bama path after the cheque repairs, so it is non-null
                        // whenever this line runs.
                        clsMoghayerat34 = await clsMoghayerat34Task;
                        moghayerat35 = await moghayerat35Task;
                        moghayerat36 = await moghayerat36Task;
                        moghayerat37 = await moghayerat37Task;
                        moghayerat38 = await moghayerat38Task;
                        moghayerat39 = await moghayerat39Task;
                        moghayerat40 = await moghayerat40Task;
                        moghayerat41 = await moghayerat41Task;
                        moghayerat42 = await moghayerat42Task;
                        clsMoghayerat43 = await clsMoghayerat43Task;
                        moghayerat44 = await moghayerat44Task;
                        clsMoghayerat45 = await clsMoghayerat45Task;
                    }

                    // Stops before any forms are built if the form closed or the token was
                    // cancelled while the checks were running.
                    if (IsDisposed || token.IsCancellationRequested) return;

                    // A form is added only when the view returned a non-null list with at least
                    // one entry. An empty list adds nothing.
                    if (tafsilInfo?.value != null)
                    {
                        if (tafsilInfo?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new FRMTafsilErrors(ContextGuid, tafsilInfo.value), 4,
                                                                  ReturnedState.Information));
                        }
                    }
                    if (kolInfo?.value != null)
                    {
                        if (kolInfo?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmKolError(ContextGuid, kolInfo.value), 2,
                                                                  ReturnedState.Information));
                        }
                    }
                    if (moeinInfo?.value != null)
                    {
                        if (moeinInfo?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmMoeinError(ContextGuid, moeinInfo.value), 3,
                                                                  ReturnedState.Information));
                        }
                    }
                    if (tafsilGroupInfo?.value != null)
                    {
                        if (tafsilGroupInfo?.value.Count > 0)
                        {
                            // The tuple number comes from the view kind, not from its position in
                            // the list. tafsilGroup is added fourth but carries 1.
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmTafsilGroupError(ContextGuid, tafsilGroupInfo.value), 1,
                                                                  ReturnedState.Information));
                        }
                    }

                    if (productInfo?.value != null)
                    {
                        if (productInfo?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmProductError(ContextGuid, productInfo.value, Access), 5,
                                                                  ReturnedState.Information));
                        }
                    }

                    // documentCheck?.Count is null when the list is null, and a null compared with
                    // > 0 is false. The same pattern guards the checks that follow.
                    if (documentCheck?.Count > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmDocumentError(ContextGuid, documentCheck, Access), 6,
                                                                  ReturnedState.Information));
                    }

                    if (sanadCheck?.Count > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmSanadError(ContextGuid, sanadCheck), 7,
                                                                  ReturnedState.Information));
                    }

                    if (tafsilBalance1)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat21(ContextGuid, Access), 8,
                                                             ReturnedState.Information));
                    }

                    if (cl22?.Count > 0)
                    {
                        // Unlike most checks, this form is given only the context and Access, not
                        // the list that triggered it.
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat22.frmMoghayerat22(ContextGuid, Access), 9,
                                                             ReturnedState.Information));
                    }

                    if (cl23?.Count > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat23(ContextGuid, cl23, Access), 10,
                                                             ReturnedState.Information));
                    }

                    if (cl24?.Count > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat24(ContextGuid, cl24, Access), 11,
                                                            ReturnedState.Information));
                    }

                    if (cl25?.Count > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat25(ContextGuid, cl25), 12,
                                                             ReturnedState.Information));
                    }

                    // The form is added when there are detail rows with no master, or when the two
                    // detail counts differ. For example, counts 0, 10, 10 add nothing, while 0, 9,
                    // 10 add the form.
                    if (cl26 is not null)
                    {
                        if (cl26.SanadDetWithoutMasterCount != 0 || cl26.ViewSanadDetailCount != cl26.SanadDetCount)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat26(ContextGuid, cl26), 13, ReturnedState.Information));
                        }
                    }

                    if (cl27?.Count > 0)
                    {
                        // Entries marked Warning are still added to the list, but the display loop
                        // below shows only Information entries.
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat27(ContextGuid, cl27), 14,
                                                            ReturnedState.Warning));
                    }

                    if (cl28?.Count > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat28(ContextGuid, cl28, Access), 15,
                                                             ReturnedState.Information));
                    }

                    if (moghayerChqAvalDore?.Count > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat29(ContextGuid, moghayerChqAvalDore), 16,
                                                             ReturnedState.Information));
                    }

                    // Any() == true is false for a null sequence and for an empty one. ToList
                    // turns the sequence into a list before it is passed to the form.
                    if (viewSanadDetail?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat30(ContextGuid, viewSanadDetail.ToList(), Access), 17,
                                                            ReturnedState.Warning));
                    }

                    if (moghayeratOrder?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat31(ContextGuid, moghayeratOrder.ToList(), Access), 18,
                                                             ReturnedState.Information));
                    }

                    if (mogh32?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat32(ContextGuid, mogh32.ToList()), 19,
                                                             ReturnedState.Information));
                    }

                    if (prdAnbarGardani?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat33(ContextGuid, prdAnbarGardani.ToList(), Access), 20,
                                                             ReturnedState.Information));
                    }

                    if (clsMoghayerat34?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat34(ContextGuid, clsMoghayerat34.ToList(), Access), 21,
                                                             ReturnedState.Information));
                    }

                    if (moghayerat35?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat35(ContextGuid, moghayerat35.ToList()), 22,
                                                             ReturnedState.Information));
                    }

                    if (moghayerat36?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat36(ContextGuid, moghayerat36.ToList()), 23,
                                                             ReturnedState.Warning));
                    }

                    if (moghayerat37?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat37(ContextGuid, moghayerat37.ToList()), 24,
                                                             ReturnedState.Information));
                    }

                    if (moghayerat38?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat38(ContextGuid, moghayerat38.ToList()), 25,
                                                             ReturnedState.Warning));
                    }

                    if (moghayerat39?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat39(ContextGuid, moghayerat39.ToList()), 26,
                                                             ReturnedState.Information));
                    }

                    if (moghayerat40?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat40.frmMoghayerat40(ContextGuid, moghayerat40.ToList()), 27,
                                                             ReturnedState.Information));
                    }

                    if (moghayerat41?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat41(ContextGuid, moghayerat41.ToList()), 28,
                                                             ReturnedState.Information));
                    }

                    if (moghayerat42?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat42(ContextGuid, moghayerat42.ToList()), 29,
                                                             ReturnedState.Information));
                    }

                    if (clsMoghayerat43?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat43(ContextGuid, clsMoghayerat43.ToList()), 30,
                                                             ReturnedState.Information));
                    }

                    if (moghayerat44?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat44(ContextGuid, moghayerat44.ToList()), 31,
                                                             ReturnedState.Information));
                    }

                    // Same test as the Any() == true guards above, written as an explicit null
                    // check.
                    if (clsMoghayerat45 != null && clsMoghayerat45.Any())
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat45(ContextGuid, clsMoghayerat45.ToList()), 32,
                                                             ReturnedState.Information));
                    }

                    // This is the last cancellation check before UI work. After it, the method may
                    // post dialogs and an application exit.
                    if (IsDisposed || token.IsCancellationRequested) return;

                    // list is never null here, so this only checks whether at least one form was
                    // added.
                    if (list?.Any() == true)
                    {
                        // BeginInvoke needs a window handle. The loop polls every 100 units and
                        // checks again for closing or cancellation each time it waits.
                        while (IsHandleCreated == false)
                        {
                            await Task.Delay(100);

                            if (IsDisposed || token.IsCancellationRequested) return;
                        }

                        // Checked again after the wait, because the form may have closed between
                        // the last poll and the post.
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // BeginInvoke posts the dialogs to the UI thread without waiting. The
                        // success message and the finally block may therefore run before any
                        // dialog appears.
                        BeginInvoke(new Action(() =>
                        {
                            // isFinalTry is true for the whole run of dialogs and is reset once
                            // the last one closes.
                            isFinalTry = true;

                            foreach (var item in list)
                            {
                                // Only forms that are not disposed and are marked Information are
                                // shown, one modal dialog after another in list order. Warning
                                // entries are passed over.
                                if (!item.Item1.IsDisposed && item.Item3 == ReturnedState.Information)
                                {
                                    item.Item1.ShowDialog();
                                }
                            }

                            isFinalTry = false;

                            // Called after the last dialog closes. Whenever at least one error
                            // form was found, the application ends.
                            Application.Exit();
                        }));
                    }

                    // The success text is added only when no step recorded an error.
                    if (!returnedSaveFuncInfo.HasError)
                    {
                        returnedSaveFuncInfo.AddInformation(PacketParser.Utilities.GetTranslate("بازسازی اطلاعات با موفقیت انجام شد."));
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and also added to the result, so the finally block
                    // shows it as an error.
                    Log.Error(ex, "");

                    returnedSaveFuncInfo.AddReturnedValue(ex);
                }
            }
            finally
            {
                // The result is displayed unless the form is disposed or the token is cancelled.
                // The heading is chosen by HasError: a failure heading when any error was
                // recorded, otherwise a success heading. Both headings pass through GetTranslate.
                if (!IsDisposed && !token.IsCancellationRequested)
                    DisplayReturnedSavedFuncInfoAsync(returnedSaveFuncInfo,
                        returnedSaveFuncInfo.HasError ? PacketParser.Utilities.GetTranslate("خطا در بازسازی اطلاعات") : PacketParser.Utilities.GetTranslate("بازسازی اطلاعات با موفقیت انجام شد"));
            }
        }
    }
}
