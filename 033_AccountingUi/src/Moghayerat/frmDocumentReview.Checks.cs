/*
 * Runs the document-review checks from this window's buttons. Each click handler gives
 * RunListCheckAsync or RunCheckAsync three things: a loader that queries the current ContextGuid,
 * a test for whether the result has anything to review, and a factory for the result window.
 * RunCheckAsync checks access first, then awaits the loader while a Waiter is shown. It ends in
 * one of three ways: an error message, a "nothing to review" message, or the result window passed
 * to ShowErrorForm. List checks count as having findings when the list has any element, check 21
 * uses a yes/no flag, and check 26 compares counts.
 */
using AccountingDal.Fendador;
using AccountingUi.Class;
using AccountingUi.Hesab.ErrorForms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom.Waiting;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Moghayerat;

/// <summary>
/// The review buttons of this window: each runs the check named on it (the same checks as the
/// ConflictHolder list) and shows its result window; the menu access DocumentReview gates them.
/// </summary>
public partial class frmDocumentReview
{
    /// <summary>
    /// Loads the check's data behind a waiter, then shows its window, or a message when there is
    /// nothing to review.
    /// </summary>
    private async Task RunCheckAsync<T>(Func<Task<T>> load, Func<T, bool> hasError, Func<T, Form> form)
    {
        // Access is checked before anything loads, so a user without DocumentReview access never
        // reaches the database or the waiter.
        if (!Access.DocumentReview)
        {
            MessageBox.Show(Utilities.GetTranslate("شما به این بخش دسترسی ندارید"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        // data is declared outside the try because it is assigned inside the using block and read
        // after the catch.
        T data;
        try
        {
            // The using covers only the await, so the Waiter is disposed when the load ends or
            // throws, before any message box below appears.
            using (new Waiter(Utilities.GetTranslate("درحال پردازش ..."), this))
                data = await load();
        }
        catch (Exception ex)
        {
            // A loader that throws is logged and its message shown, and the check ends without
            // opening a window.
            Log.Error(ex, "");
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        // A null result counts as nothing to review, so hasError is never called with null; for
        // example, btn30's loader can return null and then lands here.
        if (data == null || !hasError(data))
        {
            MessageBox.Show(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The result window is built only now, from the loaded data, and is handed to
        // ShowErrorForm with the Info image and the Information state.
        ShowErrorForm(Tuple.Create(form(data), (short)ImageMessages.Info, ReturnedState.Information));
    }

    /// <summary>
    /// A list check has something to review when the list holds at least one element; an empty list
    /// and a null list both end in the information message.
    /// </summary>
    private Task RunListCheckAsync<T>(Func<Task<List<T>>> load, Func<List<T>, Form> form) =>
        RunCheckAsync(load, l => l.Any(), form);

    /// <summary>
    /// The Kol, Moein, TafsilGroup and Product views are called with the Accounting system and no
    /// cancellation, and the list in their value field is what gets tested and shown.
    /// </summary>
    private async void btnKol_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(async () => (await EntitiesForDisplay.KolErrorView.KolErrorViewAsync(ContextGuid, EnSystem.Accounting, CancellationToken.None)).value,
            l => new frmKolError(ContextGuid, l));

    private async void btnMoein_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(async () => (await EntitiesForDisplay.MoeinErrorView.MoeinErrorViewAsync(ContextGuid, EnSystem.Accounting, CancellationToken.None)).value,
            l => new frmMoeinError(ContextGuid, l));

    /// <summary>
    /// Unlike the other views, the Tafsil view takes no system argument.
    /// </summary>
    private async void btnTafsil_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(async () => (await EntitiesForDisplay.TafsilErrorView.TafsilErrorViewAsync(ContextGuid, CancellationToken.None)).value,
            l => new Hesab.FRMTafsilErrors(ContextGuid, l));

    private async void btnTafsilGroup_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(async () => (await EntitiesForDisplay.TafsilGroupErrorView.TafsilGroupErrorViewAsync(ContextGuid, EnSystem.Accounting, CancellationToken.None)).value,
            l => new frmTafsilGroupError(ContextGuid, l));

    private async void btnProduct_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(async () => (await EntitiesForDisplay.ProductErrorView.ProductErrorViewAsync(ContextGuid, EnSystem.Accounting, CancellationToken.None, 20)).value,
            l => new frmProductError(ContextGuid, l, Access));

    private async void btnSanadError_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => SanadWithoutDocumentViewModel.GetAllAsync(ContextGuid), l => new frmSanadError(ContextGuid, l));

    private async void btnDocumentError_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => DocumentError.DocumentWithoutSanadViewModel.GetAllAsync(ContextGuid),
            l => new DocumentError.frmDocumentError(ContextGuid, l, Access));

    /// <summary>
    /// Check 21 loads only a flag, so the flag itself is the test, and the window is built from the
    /// context and access alone, without the loaded data.
    /// </summary>
    private async void btn21_OnClick(object sender, EventArgs e) =>
        await RunCheckAsync(() => clsMoghayerat21.HasMoghayeratAsync(ContextGuid), b => b, _ => new frmMoghayerat21(ContextGuid, Access));

    /// <summary>
    /// Check 22's list only decides whether the window opens; the window is not given the list.
    /// </summary>
    private async void btn22_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => Moghayerat22.clsMoghayerat22.GetAllAsync(ContextGuid), _ => new Moghayerat22.frmMoghayerat22(ContextGuid, Access));

    private async void btn23_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat23.GetAllAsync(ContextGuid), l => new frmMoghayerat23(ContextGuid, l, Access));

    private async void btn24_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat24.GetAllAsync(ContextGuid), l => new frmMoghayerat24(ContextGuid, l, Access));

    private async void btn25_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat25.GetAllAsync(ContextGuid), l => new frmMoghayerat25(ContextGuid, l));

    /// <summary>
    /// Check 26 has nothing to review only when there are no detail rows without a master and the
    /// view's detail count equals the detail count. For example, 0 orphans with counts 120 and 120
    /// gives the message, while 0 orphans with 118 against 120 opens the window.
    /// </summary>
    private async void btn26_OnClick(object sender, EventArgs e) =>
        await RunCheckAsync(() => clsMoghayerat26.GetAsync(ContextGuid),
            c => !(c.SanadDetWithoutMasterCount == 0 && c.ViewSanadDetailCount == c.SanadDetCount), c => new frmMoghayerat26(ContextGuid, c));

    private async void btn27_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat27.GetAllAsync(ContextGuid), l => new frmMoghayerat27(ContextGuid, l));

    private async void btn28_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat28.GetAllAsync(ContextGuid), l => new frmMoghayerat28(ContextGuid, l, Access));

    private async void btn29_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(ContextGuid), l => new frmMoghayerat29(ContextGuid, l));

    /// <summary>
    /// The ?. turns a null result into null, which RunCheckAsync treats as nothing to review;
    /// otherwise the sequence is copied to a list so Any can test it.
    /// </summary>
    private async void btn30_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(async () => (await ViewSanadDetailBusiness.GetAllSanadOutOfFinancialPeriodAsync(ContextGuid))?.ToList(),
            l => new frmMoghayerat30(ContextGuid, l, Access));

    /// <summary>
    /// Check 31 reads its rows through clsMoghayeratOrder, the same loader the sales-menu window
    /// frmOrderMoghayerat uses when it opens.
    /// </summary>
    private async void btn31_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayeratOrder.GetAllAsync(ContextGuid), l => new frmMoghayerat31(ContextGuid, l, Access));

    private async void btn32_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat32.GetAllAsync(ContextGuid), l => new frmMoghayerat32(ContextGuid, l));

    /// <summary>
    /// Checks 33 and 34 load from business classes rather than clsMoghayerat row classes; their
    /// result windows also get Access.
    /// </summary>
    private async void btn33_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(ContextGuid), l => new frmMoghayerat33(ContextGuid, l, Access));

    private async void btn34_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => ChequeMOperationBusiness.GetAllMoghayeratInSequenceOrderAsync(ContextGuid), l => new frmMoghayerat34(ContextGuid, l, Access));

    private async void btn35_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat35.GetAllAsync(ContextGuid), l => new frmMoghayerat35(ContextGuid, l));

    private async void btn36_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat36.GetAllAsync(ContextGuid), l => new frmMoghayerat36(ContextGuid, l));

    private async void btn37_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat37.GetAllAsync(ContextGuid), l => new frmMoghayerat37(ContextGuid, l));

    private async void btn38_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat38.GetAllAsync(ContextGuid), l => new frmMoghayerat38(ContextGuid, l));

    private async void btn39_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat39.GetAllAsync(ContextGuid), l => new frmMoghayerat39(ContextGuid, l));

    private async void btn40_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat40.GetAllAsync(ContextGuid), l => new Moghayerat40.frmMoghayerat40(ContextGuid, l));

    private async void btn41_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat41.GetAllAsync(ContextGuid), l => new frmMoghayerat41(ContextGuid, l));

    private async void btn42_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat42.GetAllAsync(ContextGuid), l => new frmMoghayerat42(ContextGuid, l));

    private async void btn43_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => ProductCompactBusiness.GetAllAttributeConflictAsync(ContextGuid), l => new frmMoghayerat43(ContextGuid, l));

    private async void btn44_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => clsMoghayerat44.GetAllAsync(ContextGuid), l => new frmMoghayerat44(ContextGuid, l));

    /// <summary>
    /// Checks 43 and 45 both load from ProductCompactBusiness: check 43 loads the attribute
    /// conflicts, and check 45 loads the attribute relation conflicts.
    /// </summary>
    private async void btn45_OnClick(object sender, EventArgs e) =>
        await RunListCheckAsync(() => ProductCompactBusiness.GetAllAttributeRelationConflictAsync(ContextGuid), l => new frmMoghayerat45(ContextGuid, l));
}
