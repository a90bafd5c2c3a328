/*
 * Wraps each data check as a static Get that awaits its query, hands the rows it found to the
 * matching list window through ConflictCheck.Result, and returns that window with the check's
 * numeric code and a Warning state. Data takes one path: query result, then rows (null becomes an
 * empty list), then the window factory, then the tuple. The Get methods share one signature and no
 * state. None of them catches a failure of its query, so an exception reaches whoever awaits Get.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using AccountingUi.EntitiesForDisplay;
using AccountingUi.Moghayerat.SanadError;
using FormCustom;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// The checks of the data-check manager (ConflictHolder): each Get runs its check and hands back
    /// the window that lists what it found, with the check's code, for the manager's aggregator
    /// window. The windows are the ones FRMMain's data repair and frmDocumentReview open.
    /// </summary>
    internal static class ConflictCheck
    {
        /// <summary>
        /// A null row list is replaced by an empty one before the factory runs, so each window is
        /// built with a list. The state is Warning whether or not rows came back: an empty result
        /// still yields (window, code, Warning).
        /// </summary>
        internal static Tuple<Form, short, ReturnedState> Result<T>(List<T> rows, Func<List<T>, Form> form, short code) =>
            new Tuple<Form, short, ReturnedState>(form(rows ?? new List<T>()), code, ReturnedState.Warning);
    }

    public static class MoeinHesabErrorForm
    {
        /// <summary>
        /// The view call returns a result whose value part holds the rows. Only that part goes to
        /// frmMoeinError, under code 3.
        /// </summary>
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result((await MoeinErrorView.MoeinErrorViewAsync(contextGuid, EnSystem.Accounting, CancellationToken.None)).value,
                l => new frmMoeinError(contextGuid, l), 3);
    }

    public static class TafsilHesabErrorForm
    {
        /// <summary>
        /// Unlike most of the other checks, this view call is given no EnSystem argument.
        /// </summary>
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result((await TafsilErrorView.TafsilErrorViewAsync(contextGuid, CancellationToken.None)).value,
                l => new FRMTafsilErrors(contextGuid, l), 4);
    }

    public static class TafsilGroupErrorForm
    {
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result((await TafsilGroupErrorView.TafsilGroupErrorViewAsync(contextGuid, EnSystem.Accounting, CancellationToken.None)).value,
                l => new frmTafsilGroupError(contextGuid, l), 1);
    }

    public static class KalaDifferentAttribute
    {
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result((await ProductAttributeErrorView.ProductAttributeErrorViewAsync(contextGuid, EnSystem.Accounting, CancellationToken.None)).value,
                l => new frmProductAttributeError(contextGuid, l), 5);
    }

    public static class KalaErrorForm
    {
        /// <summary>
        /// This is the only Get that passes its access argument on to the window it builds.
        /// </summary>
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result((await ProductErrorView.ProductErrorViewAsync(contextGuid, EnSystem.Accounting, CancellationToken.None)).value,
                l => new frmProductError(contextGuid, l, access), 6);
    }

    public static class SanadStatusReportErrorForm
    {
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result((await SanadStatusReportErrorView.GetAllErrorViewAsync(contextGuid, EnSystem.Accounting, CancellationToken.None)).value,
                l => new frmSanadStatusReportError(contextGuid, l), 7);
    }

    public static class SanadErrorForm
    {
        /// <summary>
        /// GetAllAsync hands back the rows directly, so there is no value part to unwrap here.
        /// </summary>
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result(await SanadWithoutDocumentViewModel.GetAllAsync(contextGuid), l => new frmSanadError(contextGuid, l), 9);
    }

    public static class Code36
    {
        /// <summary>
        /// Code36 through Code39 each pass their own number as the check's code, e.g. 36 here.
        /// </summary>
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result(await clsMoghayerat36.GetAllAsync(contextGuid), l => new frmMoghayerat36(contextGuid, l), 36);
    }

    public static class Code37
    {
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result(await clsMoghayerat37.GetAllAsync(contextGuid), l => new frmMoghayerat37(contextGuid, l), 37);
    }

    public static class Code38
    {
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result(await clsMoghayerat38.GetAllAsync(contextGuid), l => new frmMoghayerat38(contextGuid, l), 38);
    }

    public static class Code39
    {
        /// <summary>
        /// Each query runs with CancellationToken.None, so once a check has started, it cannot be
        /// cancelled from here.
        /// </summary>
        public static async Task<Tuple<Form, short, ReturnedState>> Get(string contextGuid, IMenuAccess access, AccountingBaseForm owner) =>
            ConflictCheck.Result(await clsMoghayerat39.GetAllAsync(contextGuid), l => new frmMoghayerat39(contextGuid, l), 39);
    }
}
