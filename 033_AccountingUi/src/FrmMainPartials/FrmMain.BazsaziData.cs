/*
 * Runs a full data rebuild and integrity scan for the main form, then shows a report form for each
 * problem it finds. Images are decompressed first. After that, file decompression (local source)
 * or base-data creation through BazsaziFactoryBaje (any other source) runs in parallel with a set
 * of account and product error queries. For a local source only, a long set of further consistency
 * checks also runs in parallel. Every result that is non-empty becomes a tuple of a report form, a
 * numeric code and a warning state, and the list is posted to DisplayFormAfterServerReady on the
 * UI thread. Outcomes of the save-style steps build up in one ReturnedSaveFuncInfo, which the
 * finally block shows unless the form is disposed or the token is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Bazsazi;
using AccountingUi.Bazsazi.BazsaziDataBaje;
using AccountingUi.Moghayerat.DocumentError;
using AccountingUi.Moghayerat.HesabError;
using AccountingUi.Moghayerat.Moghayerat17;
using AccountingUi.Moghayerat.Moghayerat18;
using AccountingUi.Moghayerat.Moghayerat19;
using AccountingUi.Moghayerat.Moghayerat20;
using AccountingUi.Moghayerat.Moghayerat21;
using AccountingUi.Moghayerat.Moghayerat22;
using AccountingUi.Moghayerat.Moghayerat23;
using AccountingUi.Moghayerat.Moghayerat24;
using AccountingUi.Moghayerat.Moghayerat25;
using AccountingUi.Moghayerat.Moghayerat26;
using AccountingUi.Moghayerat.Moghayerat27;
using AccountingUi.Moghayerat.Moghayerat28;
using AccountingUi.Moghayerat.Moghayerat29;
using AccountingUi.Moghayerat.Moghayerat30;
using AccountingUi.Moghayerat.Moghayerat31;
using AccountingUi.Moghayerat.Moghayerat32;
using AccountingUi.Moghayerat.Moghayerat33;
using AccountingUi.Moghayerat.Moghayerat34;
using AccountingUi.Moghayerat.Moghayerat35;
using AccountingUi.Moghayerat.Moghayerat36;
using AccountingUi.Moghayerat.Moghayerat37;
using AccountingUi.Moghayerat.Moghayerat38;
using AccountingUi.Moghayerat.Moghayerat39;
using AccountingUi.Moghayerat.Moghayerat40;
using AccountingUi.Moghayerat.Moghayerat41;
using AccountingUi.Moghayerat.Moghayerat42;
using AccountingUi.Moghayerat.Moghayerat43;
using AccountingUi.Moghayerat.Moghayerat44;
using AccountingUi.Moghayerat.Moghayerat45;
using AccountingUi.Moghayerat.Moghayerat46;
using AccountingUi.Moghayerat.Moghayerat47;
using AccountingUi.Moghayerat.Moghayerat48;
using AccountingUi.Moghayerat.Moghayerat49;
using AccountingUi.Moghayerat.Moghayerat50;
using AccountingUi.Moghayerat.Moghayerat51;
using AccountingUi.Moghayerat.Moghayerat52;
using AccountingUi.Moghayerat.Moghayerat53;
using AccountingUi.Moghayerat.Moghayerat54;
using AccountingUi.Moghayerat.Moghayerat55;
using AccountingUi.Moghayerat.Moghayerat56;
using AccountingUi.Moghayerat.Moghayerat57;
using AccountingUi.Moghayerat.Moghayerat58;
using AccountingUi.Moghayerat.ProductError;
using AccountingUi.Moghayerat.SanadError;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Products;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Customer;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Records;
using PacketParser.Records.Kardex;
using static PacketParser.Utilities;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain
    {
        /// <summary>
        /// Runs on the form and reads its fields (_source, ContextGuid, system, Access), so those
        /// must be set before the call. Cancelling the token or disposing the form makes the method
        /// return at its next checkpoint without showing any forms or messages; the checkpoints sit
        /// between the main await stages. Exceptions do not escape: they are logged and added to
        /// the result that the finally block displays.
        /// </summary>
        async Task BazsazyDataAsync(CancellationToken token)
        {
            // The monitor lives for the whole rebuild, so it is disposed only after the finally
            // block has run.
            using (var jm = new JaegerMonitor())
            {
                // Collects every ReturnedSaveFuncInfo produced below, plus any caught exception.
                // Its HasError flag decides whether the closing message is the success text or the
                // error text.
                var information = new ReturnedSaveFuncInfo();
                try
                {
                    // An early exit here still passes through finally, but the same
                    // disposed/cancelled test there stops any message from being shown.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    // Each entry pairs a report form with a fixed code (1 to 51, one code per
                    // check) and a ReturnedState. Entries are appended in the order of the
                    // if-blocks below, not in code order: if all checks fire, the first entries
                    // carry codes 4, 2, 3, 1.
                    List<Tuple<Form, short, ReturnedState>> list = new List<Tuple<Form, short, ReturnedState>>();

                    // These three start as null and are assigned only on the branches below. For a
                    // non-local source fileClient and fileServer stay null and are never awaited.
                    Task<ReturnedSaveFuncInfo> fileService = null;
                    Task<ReturnedSaveFuncInfo> fileClient = null;
                    Task<ReturnedSaveFuncInfo> fileServer = null;

                    // Awaited on its own before anything parallel starts, so image decompression
                    // always finishes before the file and check tasks begin. Its outcome is the
                    // first value added to information.
                    information.AddReturnedValue(await EntityCache.Business.FileInfoBusiness.DecompressZipedImagesAsync(this.ContextGuid, this.system, token));

                    // Started without being kept or awaited, so this method neither waits for it
                    // nor sees its outcome or exceptions.
                    Task.Run(UpdateReportGenerateFromServerAsync);

                    // Local source: all three Windows file sets are decompressed in parallel. Only
                    // fileService is awaited in the first WhenAll below; the client and server
                    // tasks are joined later.
                    if (_source == ENSource.Local)
                    {
                        fileService = Task.Run(() => DecompressWindowsServicesFilesAsync(token));
                        fileClient = Task.Run(() => DecompressWindowsClientFilesAsync(token));
                        fileServer = Task.Run(() => DecompressWindowsServerFilesAsync(token));
                    }
                    else
                    {
                        // For a non-local source, base-data creation takes the fileService slot.
                        // From here on, the rest of the method treats it exactly like the local
                        // service-file task.
                        var factory = new BazsaziFactoryBaje();

                        fileService = Task.Run(() => factory.CreateBaseDataAsync(token));
                    }

                    // These six error queries run for every source, unlike the accounting checks
                    // further down. Each returns a ReturnedSaveFuncInfoWithValue whose value list
                    // drives one report form.
                    Task<ReturnedSaveFuncInfoWithValue<List<KolErrorView>>> kolErrors = Task.Run(() => KolErrorAsync(token));
                    Task<ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>>> moeinErrors = Task.Run(() => MoeinErrorAsync(token));
                    Task<ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>>> tafsilErrors = Task.Run(() => TafsilErrorAsync(token));
                    Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupErrorView>>> tafsilGroupErrors = Task.Run(() => TafsilGroupErrorAsync(token));
                    // The tafsil-group and product-attribute tasks are left out of the first
                    // WhenAll. They are awaited individually further down, so an exception from
                    // them surfaces at that later await.
                    Task<ReturnedSaveFuncInfoWithValue<List<ProductAttributeErrorView>>> productAttributeErrors = Task.Run(() => ProductAttributeErrorAsync(token));
                    Task<ReturnedSaveFuncInfoWithValue<List<SanadStatusReportErrorView>>> sanadStatusReportErrors = Task.Run(() => SanadStatusReportErrorAsync(token));

                    #region accountingTask
                    // Another task that is started and never awaited, so its completion and errors
                    // do not affect information or the forms shown.
                    Task.Run(() => DeleteSalematMohasebehZeroAsync(token));
                    // Declared as null for every source and assigned only in the local block
                    // below. For a non-local source every one of them stays null, which makes the
                    // null-safe checks later skip all their forms.
                    Task<List<DocumentWithoutSanadViewModel>> document17Exec = null;
                    Task<List<SanadWithoutDocumentViewModel>> sanad17Exec = null;
                    Task<List<clsMoghayerat17>> exceededSanadDateAccounting = null;
                    Task<List<CustomerRoleConflictModel>> detectConflictCustomerRoles = null;
                    Task<List<clsMoghayerat19>> moghayeratSana19 = null;
                    Task<List<clsMoghayerat20>> moghayeratSana20 = null;
                    Task<bool> hasOpenAccount = null;
                    Task<List<clsMoghayerat22>> sanadWithUnmatchingCheques = null;
                    Task<List<clsMoghayerat23>> unknownCash = null;
                    Task<List<clsMoghayerat24>> moghayeratSana24 = null;
                    Task<List<clsMoghayerat25>> moghayeratSana25 = null;
                    Task<List<clsMoghayerat27>> detectChequeOperationRecursionError = null;
                    Task<List<clsMoghayerat28>> mainDetectionAssets = null;
                    Task<List<MoghayeratChequeAvalDoreModel>> detectDoubleChequeRegistration = null;
                    Task<IEnumerable<ViewSanadDetailBusiness>> sanadDetails = null;
                    Task<List<clsMoghayeratOrder>> orderError = null;
                    Task<List<clsMoghayerat32>> orderRoundingError = null;
                    Task<List<PrdAnbarGardaniReportBusiness>> agardaniErr = null;
                    Task<List<ChequeMOperationBusiness>> wrongMOperation = null;
                    Task<List<clsMoghayerat35>> wrongCheckedSanad = null;
                    Task<List<clsMoghayerat36>> wrongBankType = null;
                    Task<List<clsMoghayerat37>> wrongInverseSnapshot = null;
                    Task<List<clsMoghayerat38>> wrongInverseSanad = null;
                    Task<List<clsMoghayerat39>> wrongAccSannadTafsil = null;
                    Task<List<clsMoghayerat40>> wrongSanadForHesabHazineSazmani = null;
                    Task<List<clsMoghayerat41>> costingMismatch = null;
                    Task<List<clsMoghayerat42>> chequeNotMovedToFundChequeTable = null;
                    Task<List<ProductCompactBusiness>> productBnomberErr = null;
                    Task<List<clsMoghayerat44>> productGKolErr = null;
                    Task<List<ProductCompactBusiness>> productGmoeinErr = null;
                    Task<List<clsMoghayerat46>> productCheckDuplicateName = null;
                    Task<IEnumerable<KardexConflictRecord>> kardexConflictCustomerThirdParty = null;
                    Task<List<clsMoghayerat48>> kardexWrongVoroodiKhoroj = null;
                    Task<List<clsMoghayerat49>> anbarCodeWrongKardex = null;
                    Task<List<OrderReportBusiness>> orderListWithDuplicateProductLine = null;
                    Task<IEnumerable<KardexAndAccountConflictRecord>> detectKardexWithoutAccountSanad = null;
                    Task<IEnumerable<BarcodeModel>> duplicateBarcode = null;
                    Task<IEnumerable<DocumentRoundMismatchRecord>> detectSanadDifferByOneIrrialDocuments = null;
                    Task<List<clsMoghayerat54>> moghayeratSana54 = null;
                    Task<List<ProductGroupConflictModel>> detectProductGroupConflict = null;
                    Task<IEnumerable<ViewSanadDetailBusiness>> sanadCtrlRecord = null;
                    Task<List<clsMoghayerat57>> detectWrongNoeGhestSeriesDate = null;
                    Task<IEnumerable<ProductMicroBusiness>> detectProduct = null;
                    #endregion

                    #region accountingAwait

                    // Everything in this block starts at once on the thread pool, and each task
                    // runs independently against the same ContextGuid and token.
                    if (_source == ENSource.Local)
                    {
                        document17Exec = Task.Run(() => DocumentWithoutSanadAsync(token));
                        sanad17Exec = Task.Run(() => SanadWithoutDocumentAsync(token));
                        exceededSanadDateAccounting = Task.Run(() => ExceededSanadDateAccountingAsync(token));
                        detectConflictCustomerRoles = Task.Run(() => DetectConflictCustomerRolesAsync(ContextGuid, token));
                        moghayeratSana19 = Task.Run(() => ENamesRepeatingAsync(token));
                        moghayeratSana20 = Task.Run(() => AccountTypeDifferenceAsync(token));
                        hasOpenAccount = Task.Run(() => DetectHasOpenAccountAsync(token));
                        sanadWithUnmatchingCheques = Task.Run(() => DetectSanadsWithUnmatchingChequesAsync(token));
                        unknownCash = Task.Run(() => DetectUnknownCashXFlowAsync(token));
                        moghayeratSana24 = Task.Run(() => ENameCashFlowsAsync(token));
                        moghayeratSana25 = Task.Run(() => GetReckhorojiAsync(token));
                        detectChequeOperationRecursionError = Task.Run(() => DetectChequeOperationRecursionErrorAsync(token));
                        mainDetectionAssets = Task.Run(() => DetectionAssetsAsync(token));
                        detectDoubleChequeRegistration = Task.Run(() => DetectDoubleChequeRegistrationAsync(token));
                        // sanadDetails here and sanadCtrlRecord below both run
                        // GetViewSanadConflictDataAsync. Their results feed different forms (codes
                        // 23 and 49) and are held in separate tasks.
                        sanadDetails = Task.Run(() => GetViewSanadConflictDataAsync(token));
                        orderError = Task.Run(() => GetOrderErrorAsync(token));
                        orderRoundingError = Task.Run(() => GetOrderRoundingErrorAsync(token));
                        agardaniErr = Task.Run(() => GetAgardaniErrorAsync(token));
                        wrongCheckedSanad = Task.Run(() => GetWrongCheckedSanadAsync(token));
                        wrongBankType = Task.Run(() => GetWrongBankTypeAsync(token));
                        wrongInverseSnapshot = Task.Run(() => GetWrongInverseSnapshotAsync(token));
                        wrongInverseSanad = Task.Run(() => GetWrongInverseSanadAsync(token));
                        wrongAccSannadTafsil = Task.Run(() => GetWrongAccSannadTafsilAsync(token));
                        wrongSanadForHesabHazineSazmani = Task.Run(() => GetWrongSanadForHesabHazineSazmaniAsync(token));
                        costingMismatch = Task.Run(() => GetCostingMismatchAsync(token));
                        chequeNotMovedToFundChequeTable = Task.Run(() => GetChequeNotMovedToFundChequeTableAsync(token));
                        productBnomberErr = Task.Run(() => GetProductBnomberErrorAsync(token));
                        productGKolErr = Task.Run(() => GetProductGKolErrorAsync(token));
                        productGmoeinErr = Task.Run(() => GetProductGMoeinErrorAsync(token));
                        productCheckDuplicateName = Task.Run(() => GetProductCheckDuplicateName(token));
                        // Whatever these tasks return is used only as a collection of records for
                        // a report form. It is added to the list only when the collection is not
                        // empty.
                        kardexConflictCustomerThirdParty = Task.Run(() => DeleteKardexIfConflictWithCustomerThirdPartyAsync(token));
                        kardexWrongVoroodiKhoroj = Task.Run(() => GetKardexWrongVoroodiKhorojAsync(token));
                        anbarCodeWrongKardex = Task.Run(() => GetAnbarCodeWrongKardexAsync(token));
                        orderListWithDuplicateProductLine = Task.Run(() => DetectOrderListWithDuplicateProductLineAsync(token));
                        detectKardexWithoutAccountSanad = Task.Run(() => DeleteKardexWithoutAccountSanadAsync(token));
                        duplicateBarcode = Task.Run(() => DeleteTBarcodeIfDuplicateAsync(token));
                        detectSanadDifferByOneIrrialDocuments = Task.Run(() => DetectionSanadDifferByOneIrrialDocumentAsync(token));
                        moghayeratSana54 = Task.Run(() => ZeroBedehiKhaliFeeldAsync(token));
                        detectProductGroupConflict = Task.Run(() => DetectProductGroupConflictAsync(token));
                        sanadCtrlRecord = Task.Run(() => GetViewSanadConflictDataAsync(token));
                        detectWrongNoeGhestSeriesDate = Task.Run(() => DetectWrongNoeGhestSeriesDateAsync(token));
                        detectProduct = Task.Run(() => DetectProductAsync(token));
                    }
                    #endregion

                    // Waits for the base-data or service-file step and four of the error queries.
                    // If any of them faults, WhenAll rethrows and control jumps to the catch
                    // block, skipping all forms.
                    await Task.WhenAll(fileService, kolErrors, moeinErrors, tafsilErrors, sanadStatusReportErrors);

                    // Second checkpoint: the form may have closed while the first batch was
                    // running.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    if (_source == ENSource.Local)
                    {
                        // The client and server decompressions are joined only for a local source,
                        // since they are null otherwise. The awaits that follow just read results
                        // that are already complete.
                        await Task.WhenAll(fileServer, fileClient);

                        // The server result is added before the client result, so their messages
                        // appear in that order in information.
                        information.AddReturnedValue(await fileServer);

                        information.AddReturnedValue(await fileClient);

                        // This check starts only after the server and client decompressions have
                        // finished, unlike the other accounting checks, which started earlier. It
                        // is awaited in the local block further down.
                        wrongMOperation = Task.Run(() => GetWrongMOperationAsync(token));
                    }

                    // Third checkpoint, after the local file stages.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    // fileService has already completed in the WhenAll above, so this await
                    // returns at once with its stored result.
                    ReturnedSaveFuncInfo baseResult = await fileService;
                    information.AddReturnedValue(baseResult);

                    if (_source == ENSource.Local)
                    {
                        // For a local source, the rebuild outcome is saved into the local
                        // settings. The stored model is read first so that its other fields are
                        // kept and only LastDate and Result are replaced.
                        BazsaziResultModel result = await LocalSettingBusiness.GetBazsaziResultAsync(ContextGuid, token);

                        // LastDate takes the local clock time at the moment of saving. Result
                        // holds the base or service-file step's outcome, not the combined
                        // information.
                        result.LastDate = DateTime.Now;
                        result.Result = baseResult;

                        // The outcome of saving this setting is added to information too, so a
                        // failed save turns the final message into the error text.
                        information.AddReturnedValue(await LocalSettingBusiness.SetBazsaziResultAsync(ContextGuid, result));
                    }

                    // These tasks were all started above. A faulted one rethrows here, and the
                    // catch block then handles the whole rebuild as failed.
                    ReturnedSaveFuncInfoWithValue<List<KolErrorView>> kol = await kolErrors;
                    ReturnedSaveFuncInfoWithValue<List<MoeinErrorView>> moeins = await moeinErrors;
                    ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>> tafsils = await tafsilErrors;
                    ReturnedSaveFuncInfoWithValue<List<TafsilGroupErrorView>> tafsilGroups = await tafsilGroupErrors;
                    ReturnedSaveFuncInfoWithValue<List<ProductAttributeErrorView>> productValues = await productAttributeErrors;
                    ReturnedSaveFuncInfoWithValue<List<SanadStatusReportErrorView>> sanadStatusReportError = await sanadStatusReportErrors;
                    // Built empty here rather than coming from a task; the form for code 6 depends
                    // on the value this object carries.
                    ReturnedSaveFuncInfoWithValue<List<ProductErrorView>> productDuplicate = new ReturnedSaveFuncInfoWithValue<List<ProductErrorView>>();
                    // These locals default to null (false for hasOpenAccount2) so that the form
                    // checks below behave the same for a non-local source, where the tasks never
                    // ran.
                    List<clsMoghayerat17> exceededSanadDateAccounting2 = null;
                    List<SanadWithoutDocumentViewModel> sanad17Exec2 = null;
                    List<DocumentWithoutSanadViewModel> document17Exec2 = null;
                    List<CustomerRoleConflictModel> detectConflictCustomerRoles2 = null;
                    List<clsMoghayerat19> moghayeratSana192 = null;
                    List<clsMoghayerat20> moghayeratSana202 = null;
                    bool hasOpenAccount2 = false;
                    List<clsMoghayerat22> sanadWithUnmatchingCheques2 = null;
                    List<clsMoghayerat23> unknownCash2 = null;
                    List<clsMoghayerat24> moghayeratSana242 = null;
                    List<clsMoghayerat25> moghayeratSana252 = null;
                    clsMoghayerat26 moghayeratSana262 = null;
                    List<clsMoghayerat27> detectChequeOperationRecursionError2 = null;
                    List<clsMoghayerat28> mainDetectionAssets2 = null;
                    List<MoghayeratChequeAvalDoreModel> detectDoubleChequeRegistration2 = null;
                    IEnumerable<ViewSanadDetailBusiness> sanadDetails2 = null;
                    List<clsMoghayeratOrder> orderError2 = null;
                    List<clsMoghayerat32> orderRoundingError2 = null;
                    List<PrdAnbarGardaniReportBusiness> agardaniErr2 = null;
                    List<ChequeMOperationBusiness> wrongMOperation2 = null;
                    List<clsMoghayerat35> wrongCheckedSanad2 = null;
                    List<clsMoghayerat36> wrongBankType2 = null;
                    List<clsMoghayerat37> wrongInverseSnapshot2 = null;
                    List<clsMoghayerat38> wrongInverseSanad2 = null;
                    List<clsMoghayerat39> wrongAccSannadTafsil2 = null;
                    List<clsMoghayerat40> wrongSanadForHesabHazineSazmani2 = null;
                    List<clsMoghayerat41> costingMismatch2 = null;
                    List<clsMoghayerat42> chequeNotMovedToFundChequeTable2 = null;
                    List<ProductCompactBusiness> productBnomberErr2 = null;
                    List<clsMoghayerat44> productGKolErr2 = null;
                    List<ProductCompactBusiness> productGmoeinErr2 = null;
                    List<clsMoghayerat46> productCheckDuplicateName2 = null;
                    IEnumerable<KardexConflictRecord> kardexConflictCustomerThirdParty2 = null;
                    List<clsMoghayerat48> kardexWrongVoroodiKhoroj2 = null;
                    List<clsMoghayerat49> anbarCodeWrongKardex2 = null;
                    List<OrderReportBusiness> orderListWithDuplicateProductLine2 = null;
                    IEnumerable<KardexAndAccountConflictRecord> detectKardexWithoutAccountSanad2 = null;
                    IEnumerable<BarcodeModel> duplicateBarcode2 = null;
                    IEnumerable<DocumentRoundMismatchRecord> detectSanadDifferByOneIrrialDocuments2 = null;
                    List<clsMoghayerat54> moghayeratSana542 = null;
                    List<ProductGroupConflictModel> detectProductGroupConflict2 = null;
                    IEnumerable<ViewSanadDetailBusiness> sanadCtrlRecord2 = null;
                    List<clsMoghayerat57> detectWrongNoeGhestSeriesDate2 = null;
                    IEnumerable<ProductMicroBusiness> detectProduct2 = null;

                    // Each task is awaited in sequence. They already run in parallel, so the total
                    // wait is about the slowest task rather than the sum of all of them.
                    if (this._source == ENSource.Local)
                    {
                        document17Exec2 = await document17Exec;
                        sanad17Exec2 = await sanad17Exec;
                        exceededSanadDateAccounting2 = await exceededSanadDateAccounting;
                        detectConflictCustomerRoles2 = await detectConflictCustomerRoles;
                        moghayeratSana192 = await moghayeratSana19;
                        moghayeratSana202 = await moghayeratSana20;
                        hasOpenAccount2 = await hasOpenAccount;
                        sanadWithUnmatchingCheques2 = await sanadWithUnmatchingCheques;
                        unknownCash2 = await unknownCash;
                        moghayeratSana242 = await moghayeratSana24;
                        moghayeratSana252 = await moghayeratSana25;
                        // Unlike the other checks, this one is not started in advance. It is
                        // awaited inline, so it begins only once all the earlier awaits in this
                        // block have returned.
                        moghayeratSana262 = await clsMoghayerat26.GetAsync(ContextGuid);
                        detectChequeOperationRecursionError2 = await detectChequeOperationRecursionError;
                        mainDetectionAssets2 = await mainDetectionAssets;
                        detectDoubleChequeRegistration2 = await detectDoubleChequeRegistration;
                        sanadDetails2 = await sanadDetails;
                        orderError2 = await orderError;
                        orderRoundingError2 = await orderRoundingError;
                        agardaniErr2 = await agardaniErr;
                        // wrongMOperation was assigned after the file-decompression join, which
                        // happens earlier on the same local path, so it is not null here.
                        wrongMOperation2 = await wrongMOperation;
                        wrongCheckedSanad2 = await wrongCheckedSanad;
                        wrongBankType2 = await wrongBankType;
                        wrongInverseSnapshot2 = await wrongInverseSnapshot;
                        wrongInverseSanad2 = await wrongInverseSanad;
                        wrongAccSannadTafsil2 = await wrongAccSannadTafsil;
                        wrongSanadForHesabHazineSazmani2 = await wrongSanadForHesabHazineSazmani;
                        costingMismatch2 = await costingMismatch;
                        chequeNotMovedToFundChequeTable2 = await chequeNotMovedToFundChequeTable;
                        productBnomberErr2 = await productBnomberErr;
                        productGKolErr2 = await productGKolErr;
                        productGmoeinErr2 = await productGmoeinErr;
                        productCheckDuplicateName2 = await productCheckDuplicateName;
                        kardexConflictCustomerThirdParty2 = await kardexConflictCustomerThirdParty;
                        kardexWrongVoroodiKhoroj2 = await kardexWrongVoroodiKhoroj;
                        anbarCodeWrongKardex2 = await anbarCodeWrongKardex;
                        orderListWithDuplicateProductLine2 = await orderListWithDuplicateProductLine;
                        detectKardexWithoutAccountSanad2 = await detectKardexWithoutAccountSanad;
                        duplicateBarcode2 = await duplicateBarcode;
                        detectSanadDifferByOneIrrialDocuments2 = await detectSanadDifferByOneIrrialDocuments;
                        moghayeratSana542 = await moghayeratSana54;
                        detectProductGroupConflict2 = await detectProductGroupConflict;
                        sanadCtrlRecord2 = await sanadCtrlRecord;
                        detectWrongNoeGhestSeriesDate2 = await detectWrongNoeGhestSeriesDate;
                        detectProduct2 = await detectProduct;
                        // Runs last in the local block, after every check result has been
                        // collected. Its outcome joins information instead of producing a form.
                        information.AddReturnedValue(await CheckSoodAccountAsync(token));
                    }

                    // Fourth checkpoint, before any form objects are created.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    // The outer test guards against a null wrapper or value. The inner `?.Count >
                    // 0` yields a nullable bool, which is false both for null and for an empty
                    // list, so a zero count adds nothing.
                    if (tafsils?.value != null)
                        if (tafsils?.value.Count > 0)
                        {
                            // The form gets the error rows directly from the query result. Code 4
                            // and ReturnedState.Warning go with it into the list.
                            list.Add(new Tuple<Form, short, ReturnedState>(new FRMTafsilErrors(ContextGuid, tafsils.value), 4, ReturnedState.Warning));
                        }

                    if (kol?.value != null)
                        if (kol?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmKolError(ContextGuid, kol.value), 2, ReturnedState.Warning));
                        }

                    if (moeins?.value != null)
                        if (moeins?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmMoeinError(ContextGuid, moeins.value), 3, ReturnedState.Warning));
                        }

                    if (tafsilGroups?.value != null)
                        if (tafsilGroups?.value.Count > 0)
                        {
                            // Tafsil-group errors are added after tafsil, kol and moein errors
                            // even though their code (1) is lower. Any consumer that needs numeric
                            // order must sort by the code itself.
                            list.Add(new Tuple<Form, short, ReturnedState>(new Moghayerat.HesabError.frmTafsilGroupError(ContextGuid, tafsilGroups.value), 1, ReturnedState.Warning));
                        }

                    if (productValues?.value != null)
                        if (productValues?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmProductAttributeError(ContextGuid, productValues.value), 5, ReturnedState.Warning));
                        }

                    // Same null-then-count guard as above, applied to the locally built
                    // productDuplicate object. When its value is null or empty, no form with code
                    // 6 is added.
                    if (productDuplicate?.value != null)
                        if (productDuplicate?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmProductError(ContextGuid, productDuplicate.value, Access), 6, ReturnedState.Warning));
                        }

                    if (sanadStatusReportError?.value != null)
                        if (sanadStatusReportError?.value.Count > 0)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new frmSanadStatusReportError(ContextGuid, sanadStatusReportError.value), 7, ReturnedState.Warning));
                        }

                    // `?.Count ?? 0` turns a null list, as on non-local sources, into 0. For
                    // example, a null result gives 0 > 0, which is false, and the form is skipped;
                    // three rows give 3 > 0 and the form is added.
                    if ((document17Exec2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmDocumentError(ContextGuid, document17Exec2, Access), 8, ReturnedState.Warning));
                    }

                    if ((sanad17Exec2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmSanadError(ContextGuid, sanad17Exec2), 9, ReturnedState.Warning));
                    }

                    if ((exceededSanadDateAccounting2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat17(ContextGuid, exceededSanadDateAccounting2), 10, ReturnedState.Warning));
                    }

                    if ((detectConflictCustomerRoles2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat18.frmMoghayerat18(ContextGuid, detectConflictCustomerRoles2, Access), 11, ReturnedState.Warning));
                    }

                    if ((moghayeratSana192?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat19(ContextGuid, moghayeratSana192), 12, ReturnedState.Warning));
                    }

                    if ((moghayeratSana202?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat20(ContextGuid, moghayeratSana202), 13, ReturnedState.Warning));
                    }

                    // This check yields only a bool. The form receives no rows, just ContextGuid
                    // and Access, so it has to load its own data.
                    if (hasOpenAccount2)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat21.frmMoghayerat21(ContextGuid, Access), 14, ReturnedState.Warning));
                    }

                    // The unmatching-cheques rows decide whether the form is shown, but they are
                    // not passed to it; the form gets only ContextGuid and Access.
                    if ((sanadWithUnmatchingCheques2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat22.frmMoghayerat22(ContextGuid, Access), 15, ReturnedState.Warning));
                    }

                    if ((unknownCash2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat23.frmMoghayerat23(ContextGuid, unknownCash2, Access), 16, ReturnedState.Warning));
                    }

                    if ((moghayeratSana242?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat24.frmMoghayerat24(ContextGuid, moghayeratSana242, Access), 17, ReturnedState.Warning));
                    }

                    if ((moghayeratSana252?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat25(ContextGuid, moghayeratSana252), 18, ReturnedState.Warning));
                    }

                    // Unlike the list checks, this one compares counts. For example,
                    // SanadDetWithoutMasterCount 0 with ViewSanadDetailCount 120 and SanadDetCount
                    // 118 adds the form, because 120 != 118; counts of 0, 118 and 118 add nothing.
                    if (moghayeratSana262 != null)
                        if (moghayeratSana262.SanadDetWithoutMasterCount != 0 ||
                            moghayeratSana262.ViewSanadDetailCount != moghayeratSana262.SanadDetCount)
                        {
                            list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat26.frmMoghayerat26(ContextGuid, moghayeratSana262), 19, ReturnedState.Warning));
                        }

                    if ((detectChequeOperationRecursionError2?.Count ?? 0) > 0)
                    {
                        // Codes 20, 23, 29, 31 and 34 are the only entries tagged
                        // ReturnedState.Warning2; every other entry uses Warning.
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat27(ContextGuid, detectChequeOperationRecursionError2), 20, ReturnedState.Warning2));
                    }

                    if ((mainDetectionAssets2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat28(ContextGuid, mainDetectionAssets2, Access), 21, ReturnedState.Warning));
                    }

                    if ((detectDoubleChequeRegistration2?.Count ?? 0) > 0)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new AccountingUi.Moghayerat.Moghayerat29.frmMoghayerat29(ContextGuid, detectDoubleChequeRegistration2), 22, ReturnedState.Warning));
                    }

                    // sanadDetails2 is an IEnumerable. Any() checks it for content, and ToList()
                    // then hands the form a materialised list rather than the raw sequence.
                    var tempSanadDetails2 = sanadDetails2;
                    if (tempSanadDetails2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new Moghayerat.Moghayerat30.frmMoghayerat30(this.ContextGuid, tempSanadDetails2.ToList(), this.Access), 23, ReturnedState.Warning2));
                    }

                    // From here on, `?.Any() == true` is the emptiness test: a null list gives
                    // null, which does not equal true, so the form is skipped.
                    if (orderError2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat31(ContextGuid, orderError2.ToList(), Access), 24, ReturnedState.Warning));
                    }

                    if (orderRoundingError2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat32(ContextGuid, orderRoundingError2.ToList()), 25, ReturnedState.Warning));
                    }

                    if (agardaniErr2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat33(ContextGuid, agardaniErr2.ToList(), Access), 26, ReturnedState.Warning));
                    }

                    // wrongMOperation2 is null for a non-local source because its task was never
                    // started. The null-safe Any() then skips code 27.
                    if (wrongMOperation2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat34(ContextGuid, wrongMOperation2.ToList(), Access), 27, ReturnedState.Warning));
                    }

                    if (wrongCheckedSanad2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat35(ContextGuid, wrongCheckedSanad2.ToList()), 28, ReturnedState.Warning));
                    }

                    if (wrongBankType2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat36(ContextGuid, wrongBankType2.ToList(), Access), 29, ReturnedState.Warning2));
                    }

                    if (wrongInverseSnapshot2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat37(ContextGuid, wrongInverseSnapshot2.ToList()), 30, ReturnedState.Warning));
                    }

                    if (wrongInverseSanad2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat38(ContextGuid, wrongInverseSanad2.ToList()), 31, ReturnedState.Warning2));
                    }

                    if (wrongAccSannadTafsil2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat39(ContextGuid, wrongAccSannadTafsil2.ToList()), 32, ReturnedState.Warning));
                    }

                    if (wrongSanadForHesabHazineSazmani2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat40(ContextGuid, wrongSanadForHesabHazineSazmani2.ToList()), 33, ReturnedState.Warning));
                    }

                    if (costingMismatch2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat41(ContextGuid, costingMismatch2.ToList()), 34, ReturnedState.Warning2));
                    }

                    if (chequeNotMovedToFundChequeTable2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat42(ContextGuid, chequeNotMovedToFundChequeTable2.ToList()), 35, ReturnedState.Warning));
                    }

                    if (productBnomberErr2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat43(ContextGuid, productBnomberErr2.ToList()), 36, ReturnedState.Warning));
                    }

                    if (productGKolErr2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat44(ContextGuid, productGKolErr2.ToList()), 37, ReturnedState.Warning));
                    }

                    if (productGmoeinErr2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat45(ContextGuid, productGmoeinErr2.ToList()), 38, ReturnedState.Warning));
                    }

                    if (productCheckDuplicateName2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat46(ContextGuid, productCheckDuplicateName2.ToList(), Access), 39, ReturnedState.Warning));
                    }

                    if (kardexConflictCustomerThirdParty2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat47(ContextGuid, kardexConflictCustomerThirdParty2.ToList(), Access), 40, ReturnedState.Warning));
                    }

                    if (kardexWrongVoroodiKhoroj2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat48(ContextGuid, kardexWrongVoroodiKhoroj2.ToList(), Access), 41, ReturnedState.Warning));
                    }

                    if (anbarCodeWrongKardex2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat49(ContextGuid, anbarCodeWrongKardex2.ToList(), Access), 42, ReturnedState.Warning));
                    }

                    if (orderListWithDuplicateProductLine2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat50(ContextGuid, orderListWithDuplicateProductLine2.ToList(), Access), 43, ReturnedState.Warning));
                    }

                    // This form and the next take the IEnumerable as it is, without ToList, so
                    // they receive the same sequence that Any() just enumerated.
                    if (detectKardexWithoutAccountSanad2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat51(ContextGuid, detectKardexWithoutAccountSanad2), 44, ReturnedState.Warning));
                    }

                    if (duplicateBarcode2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat52(ContextGuid, duplicateBarcode2), 45, ReturnedState.Warning));
                    }

                    if (detectSanadDifferByOneIrrialDocuments2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat53(ContextGuid, detectSanadDifferByOneIrrialDocuments2, Access), 46, ReturnedState.Warning));
                    }

                    if (moghayeratSana542?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat54(ContextGuid, moghayeratSana542.ToList()), 47, ReturnedState.Warning));
                    }

                    if (detectProductGroupConflict2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat55(ContextGuid, detectProductGroupConflict2.ToList(), Access), 48, ReturnedState.Warning));
                    }

                    // This comes from the second GetViewSanadConflictDataAsync run. It is tested
                    // separately from sanadDetails2, so codes 23 and 49 can each appear or not on
                    // their own.
                    if (sanadCtrlRecord2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat56(ContextGuid, sanadCtrlRecord2.ToList(), Access), 49, ReturnedState.Warning));
                    }

                    if (detectWrongNoeGhestSeriesDate2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat57(ContextGuid, detectWrongNoeGhestSeriesDate2.ToList()), 50, ReturnedState.Warning));
                    }

                    if (detectProduct2?.Any() == true)
                    {
                        list.Add(new Tuple<Form, short, ReturnedState>(new frmMoghayerat58(ContextGuid, detectProduct2.ToList(), Access), 51, ReturnedState.Warning));
                    }

                    // Final checkpoint before touching the UI. Building the forms above may have
                    // taken time while the token was cancelled.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    // When no check found anything, no forms are posted, but the summary message
                    // in finally is still shown.
                    if (list?.Any() == true)
                    {
                        // BeginInvoke needs the window handle to exist, so the loop polls every
                        // 100 ms until it does. It re-checks disposal and cancellation on each
                        // pass, so a form that never gets a handle does not hold the loop forever.
                        while (!IsHandleCreated)
                        {
                            await Task.Delay(100);
                            if (this.IsDisposed || token.IsCancellationRequested)
                                return;
                        }

                        // Checked once more because the handle may already have existed, in which
                        // case the loop body never ran.
                        if (this.IsDisposed || token.IsCancellationRequested)
                            return;
                        // Posts the list to the UI thread and returns without waiting for
                        // DisplayFormAfterServerReady to run or finish.
                        this.BeginInvoke((Action)(() => DisplayFormAfterServerReady(list)));
                    }

                    // The success text is added only when nothing so far has recorded an error.
                    // Warnings that produced report forms do not count as errors here.
                    if (!information.HasError)
                    {
                        information.AddInformation(GetTranslate("بازسازی اطلاعات با موفقیت انجام شد."));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from an await above lands here, including a cancellation
                    // exception thrown by one of the tasks. It is logged first and then recorded
                    // in information.
                    WebErrorLog.Instance.StartLog(ex);
                    // Recording the exception marks information as failed, which selects the error
                    // text in the finally block.
                    information.AddReturnedValue(ex, string.Empty);
                }
                finally
                {
                    // Runs after a normal finish, an early return and a caught exception alike.
                    // The message is skipped only when the form is disposed or the token is
                    // cancelled. The success or error text is chosen from information.HasError at
                    // this point.
                    if (!this.IsDisposed && !token.IsCancellationRequested)
                        DisplayReturnedSavedFuncInfoAsync(information, !information.HasError ? GetTranslate("بازسازی اطلاعات با موفقیت انجام شد")
                            : GetTranslate("خطا در بازسازی اطلاعات"));
                }
            }
        }
    }
}
