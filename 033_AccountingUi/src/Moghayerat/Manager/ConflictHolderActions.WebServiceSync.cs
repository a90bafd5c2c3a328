/*
 * Maps the result of each conflict, unsynced-record and error query for one accounting context to
 * what the user sees next: a modal conflict card, a message, a count confirmation, or a success
 * step. Each action receives a ConflictHolder. When its step passes, it calls HandleSuccessAction,
 * which advances the holder. From there the holder either re-enters AutoHandle, ends the run with
 * an offer to synchronise, or moves to the next task inside holder.AsyncTask. The NotFought and
 * UnSync actions switch on the service's EnReturnedState, the Error actions treat an empty row
 * list as a pass, and the Warning actions pass at once with an informational closing state.
 * Conflict cards and marks use the Guid given to the constructor, while the sync and error-list
 * queries use holder.ContextGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Moghayerat.DocumentError;
using AccountingUi.Moghayerat.HesabError;
using AccountingUi.Moghayerat.ProductError;
using AccountingUi.Moghayerat.SanadError;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccountingUi.Moghayerat.Manager;

/// <summary>
/// Runs each conflict, unsync and error check for one accounting context. It maps the service
/// result to a form, a confirmation or a message, and drives the ConflictHolder from one task to
/// the next.
/// </summary>
public partial class ConflictHolderActions
{
    #region Constant

    /// <summary>
    /// Set once by the constructor. It is read by every NotFought and UnSync count query, by the
    /// join forms those queries open, by the card built in ShowErrorForm, and by the cartex and
    /// conflict marks in HandleSuccessAction.
    /// </summary>
    private readonly Guid _contextGuid;
    /// <summary>
    /// Stored as a nullable value and passed to every conflict card opened by ShowErrorForm.
    /// </summary>
    private readonly UIntPtr? _owner;
    private readonly Webservice.Logic _ws;
    /// <summary>
    /// Shared by all the UnSync and UnSyncUpdate actions. Each ScalerData branch assigns a new
    /// Waiter just before its sync call and disposes it just after, so the field only points at an
    /// open waiter while one sync is being awaited.
    /// </summary>
    private Waiter _wColor;

    #endregion

    #region Construction

    /// <summary>
    /// The context Guid set here is used to build the forms and the marks. The holder's own
    /// ContextGuid is used for the sync and error-list calls.
    /// </summary>
    public ConflictHolderActions(Guid contextGuid, UIntPtr owner, Webservice.Logic ws)
    {
        // Only this Guid reaches the cards and the marks. An action given a holder whose
        // ContextGuid differs therefore queries one context and marks another.
        _contextGuid = contextGuid;
        // The non-nullable handle is stored as UIntPtr?, the form in which ShowErrorForm passes it
        // to every CardexNotFought it creates.
        _owner = owner;
        // Stored from the constructor argument and kept for the life of the instance.
        _ws = ws;
    }

    #endregion

    #region NotFought Action

    /// <summary>
    /// The persons check has no ReturnConflictData case, so that result and any unlisted state fall
    /// through without advancing the holder.
    /// </summary>
    public async Task ShakhsNotFoughtAsync(ConflictHolder holder)
    {
        // Queried with the constructor's Guid, as in every NotFought method, and not with
        // holder.ContextGuid.
        var result = await ClsShakhsConflict.shakhsConflictAsync(_contextGuid);
        // Only three states have a case in this switch. ReturnConflictData, ReturnFalse or any
        // other value leaves the method without a message, a form, or a change to the holder.
        switch (result.state)
        {
            // A text result is shown, and then the step counts as passed.
            case EnReturnedState.ReturnStringMessage:
                // Unlike the other NotFought methods, the service result is not passed on as the
                // closing state. If this step ends the run and the user declines synchronising,
                // control goes straight to FinallyAction.
                HandleMessageSuccessAction(holder, result.message, result.title);
                break;
            // The count from the service becomes part of the confirmation text built in
            // HandleCountSuccessAction. For example, a count of 3 appears in that text as the
            // number 3.
            case EnReturnedState.ReturnScalerData:
                // Passes no custom message, so the confirmation text is built from the count.
                HandleCountSuccessAction(holder, result.count, " شخص ", "تایید کد شخس", result);
                // The confirmation's callback decides what happens next. This method returns as
                // soon as the dialog has been requested.
                break;
            case EnReturnedState.ReturnNothing:
                // ReturnNothing means nothing is left to confirm. A closing message is prepared
                // and shown only if the user declines synchronising.
                var state = new ReturnedState {
                    title = "لیست تایید کد شخص",
                    message = "تمامی اشخاص آنلاین با موفقیت تایید کد شده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // This closing state is shown only if this step turns out to be the last task, the
                // holder is not in AUTO mode, and the user declines synchronising. On every other
                // path HandleSuccessAction does not read it.
                HandleSuccessAction(holder, state: state);
                // ReturnNothing is the only case in this method that both advances the holder and
                // prepares its own closing text.
                break;
        }
    }

    /// <summary>
    /// Ledger (kol) check. Each NotFought method maps the service state the same way: conflict data
    /// opens that entity's join form, a text message is shown and the flow advances, a count asks
    /// for confirmation, and nothing advances with a closing note.
    /// </summary>
    public async Task KolNotFoughtAsync(ConflictHolder holder)
    {
        // This awaits productConflictAsync (lower-case p), a different member from the
        // ProductConflictAsync used by the product check.
        var result = await ClsProductConflict.productConflictAsync(_contextGuid);
        // Any state without a case below, for example ReturnFalse, leaves the method without
        // showing anything and without advancing the holder.
        switch (result.state)
        {
            // Conflict rows open the ledger join form. This path does not call
            // HandleSuccessAction, so the holder's index is left as it was.
            case EnReturnedState.ReturnConflictData:
                // The tuple carries the form, its EnForms number cast to short, and the service
                // state. That state is an EnReturnedState placed where the tuple expects a
                // ReturnedState, so it goes through that type's conversion.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmConflictJoinHesabNotFound(_contextGuid),
                    (short)EnForms.frmConflictJoinHesabNotFound, result.state));
                break;
            // Here the whole service result is forwarded as the closing state. It is shown after
            // the final sync prompt only when this step ends the run and the user answers No.
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            // Because a fixed message is passed, the service count never appears in the text. For
            // entity "حساب کل", the entity name only reaches the title, built as "مغایرت حساب کل
            // با پنجره حساب کل".
            case EnReturnedState.ReturnScalerData:
                HandleCountSuccessAction(holder, result.count, "حساب کل", "یکسان سازی", result,
                    "حساب کل مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                break;
            // No conflicts and no count come back. The step passes with a prepared title and
            // message of messageType 0.
            case EnReturnedState.ReturnNothing:
                // messageType 0 here, against 1 in the warning actions, decides the path at the
                // end of the run. HandleSuccessAction compares the value with
                // EnMessageType.Information and picks either a message box or a dialog with a
                // callback.
                var state = new ReturnedState {
                    title = "لیست یکسان سازی با مغایرت حساب کل",
                    message = "تمامی حسابهای کل با موفقیت یکسان سازی شده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // The count parameter is skipped by naming state, so count keeps its default of 0.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same four-way mapping as KolNotFoughtAsync, using the moein conflict service, the moein join
    /// form and its EnForms number.
    /// </summary>
    public async Task MoeinNotFoughtAsync(ConflictHolder holder)
    {
        // Uses the constructor's Guid for the query, as in the other NotFought methods.
        var result = await ClsMoeinConflict.MoeinConflictAsync(_contextGuid);
        switch (result.state)
        {
            // Conflict rows open the moein join form modally. The holder is not advanced on this
            // path.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmConflictJoinMoeinNotFound(_contextGuid),
                    (short)EnForms.frmConflictJoinMoeinNotFound, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            // The fixed message replaces the count-based text. The title becomes "مغایرت حساب معین
            // با پنجره حساب معین".
            case EnReturnedState.ReturnScalerData:
                HandleCountSuccessAction(holder, result.count, "حساب معین", "یکسان سازی", result,
                    "حساب های معین مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                break;
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "لیست یکسان سازی با مغایرت حساب معین",
                    message = "تمامی حسابهای معین با موفقیت یکسان سازی شده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // The moein closing state, like the others, is only shown when this is the last
                // task outside AUTO mode and synchronising is declined.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same mapping for products. This awaits ProductConflictAsync, the member whose name starts
    /// with a capital P.
    /// </summary>
    public async Task ProductNotFoughtAsync(ConflictHolder holder)
    {
        var result = await ClsProductConflict.ProductConflictAsync(_contextGuid);
        switch (result.state)
        {
            // Conflict rows open the product join form, with its EnForms number as the form type.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmConflictJoinProductNotFound(_contextGuid),
                    (short)EnForms.frmConflictJoinProductNotFound, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            // The fixed product message is used, so result.count is forwarded but never printed.
            case EnReturnedState.ReturnScalerData:
                HandleCountSuccessAction(holder, result.count, "کالا", "یکسان سازی", result,
                    "کالا ها مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                break;
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "لیست یکسان سازی با مغایرت کالا ها",
                    message = "تمامی کالا ها با موفقیت یکسان سازی شده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // A product check with nothing to reconcile passes with its own closing title and
                // message.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same mapping for product groups. The service here is ProductGroupConflict.
    /// </summary>
    public async Task ProductGroupNotFoughtAsync(ConflictHolder holder)
    {
        var result = await ProductGroupConflict.ProductGroupConflictAsync(_contextGuid);
        switch (result.state)
        {
            // Conflict rows open the product-group join form. As in the other NotFought methods,
            // the holder stays on this step.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmConflictJoinProductGroupNotFound(_contextGuid),
                    (short)EnForms.frmConflictJoinProductGroupNotFound, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            // The confirmation title is built from the entity text "گروه کالا" appearing on both
            // sides of "با پنجره".
            case EnReturnedState.ReturnScalerData:
                HandleCountSuccessAction(holder, result.count, "گروه کالا", "یکسان سازی", result,
                    "گروه کالا مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                break;
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "لیست یکسان سازی با مغایرت گروه کالا ها",
                    message = "تمامی گروه کالا با موفقیت یکسان سازی شده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same mapping for the representative-person entity, using the NamayandeShakhs conflict
    /// service.
    /// </summary>
    public async Task NamayandeShakhsNotFoughtAsync(ConflictHolder holder)
    {
        var result = await NamayandeShakhs.namayandeShakhsConflictAsync(_contextGuid);
        switch (result.state)
        {
            // Conflict rows open the representative-person join form with its EnForms number.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmConflictJoinNamayandeShakhsNotFound(_contextGuid),
                    (short)EnForms.frmConflictJoinNamayandeShakhsNotFound, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            // The fixed message is shown. Answering No resets the task index, and any other answer
            // opens the card chosen by ConflictHolderHelper.
            case EnReturnedState.ReturnScalerData:
                HandleCountSuccessAction(holder, result.count, "نماینده شخص", "یکسان سازی", result,
                    "نماینده شخص مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                break;
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "لیست یکسان سازی با مغایرت نماینده شخص",
                    message = "تمامی نماینده شخص با موفقیت یکسان سازی شده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same mapping for person bank accounts. The persons check is the only NotFought method with
    /// no ReturnConflictData case.
    /// </summary>
    public async Task ShakhsBankNotFoughtAsync(ConflictHolder holder)
    {
        var result = await ClsShakhsBankConflict.shakhsBankConflictAsync(_contextGuid);
        switch (result.state)
        {
            // Conflict rows open the person bank-account join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmConflictJoinShakhsBankNotFound(_contextGuid),
                    (short)EnForms.frmConflictJoinShakhsBankNotFound, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            // The entity text for the title is "حسابهای بانکی شخص", so the title repeats it around
            // "با پنجره".
            case EnReturnedState.ReturnScalerData:
                HandleCountSuccessAction(holder, result.count, "حسابهای بانکی شخص", "یکسان سازی", result,
                    "حسابهای بانکی شخص مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                break;
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "لیست یکسان سازی با مغایرت حسابهای بانکی شخص",
                    message = "تمامی حسابهای بانکی شخص با موفقیت یکسان سازی شده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // Passes the step with the bank-account closing state.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    #endregion

    #region UnSync Action

    /// <summary>
    /// The UnSync methods query with EnUnsyncType.ارقام. The UnSyncUpdate methods call the same
    /// services and sync routines with EnUnsyncType.اصلاحی, but open the Update forms.
    /// </summary>
    public async Task HesabUnSyncAsync(ConflictHolder holder)
    {
        // The count query runs with the constructor's Guid and the byte value of
        // EnUnsyncType.ارقام. The sync call further down uses holder.ContextGuid instead.
        var result = await ClsHesabUnSync.hesabUnSyncAsync(_contextGuid, (byte)EnUnsyncType.ارقام);
        switch (result.state)
        {
            // Unsynced rows open the unsync join form for accounts. No sync call is made on this
            // path, and the holder keeps its index.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinHesab(_contextGuid),
                    (short)EnForms.frmUnConflictJoinHesab, result.state));
                break;
            // A text result from the count query is shown, and the step passes without running the
            // sync.
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                // _wColor is a single shared field, so each ScalerData path overwrites it with its
                // own waiter. It is disposed right after the sync call and before any dialog is
                // shown.
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // The sync is awaited before any dialog is shown, so it has already run whatever
                // the user later answers in the confirmation.
                var resultSync = await ClsHesabSync.syncHesabZawAsync(holder.ContextGuid);
                // The waiter closes here, before either the failure message or the confirmation
                // dialog opens.
                _wColor.Dispose();
                // A failed sync shows its message and stops here without advancing the holder. The
                // user stays on the current step.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    // No callback is passed, and the holder is not advanced, so after this message
                    // the user is still on the same step.
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // Confirmation is asked with the count from the first query, not from the sync
                    // result.
                    HandleCountSuccessAction(holder, result.count, "حسابهای جدید", "یکسان سازی", result,
                        "حسابهای جدید مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                // Both outcomes of the sync leave through this break. Only the non-ReturnFalse
                // outcome has requested a confirmation.
                break;
            }
            // ReturnNothing makes no sync call. The step passes and prepares a closing state with
            // messageType 0.
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی حسابهای جدید",
                    message = "تمامی حسابهای جدید با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // The closing state is dropped unless this step ends the run outside AUTO mode.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same flow as HesabUnSyncAsync for moein accounts, with the moein count service, join form
    /// and sync routine.
    /// </summary>
    public async Task MoeinUnSyncAsync(ConflictHolder holder)
    {
        // Counts unsynced moein records of the ارقام kind for the constructor's context.
        var result = await ClsMoeinUnSync.MoeinUnSyncAsync(_contextGuid, (byte)EnUnsyncType.ارقام);
        switch (result.state)
        {
            // Unsynced moein rows open the moein unsync join form. The holder is not advanced.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinMoein(_contextGuid),
                    (short)EnForms.frmUnConflictJoinMoein, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                // Replaces whatever waiter _wColor held before with a new one owned by the
                // holder's Form.
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // The moein sync runs for holder.ContextGuid. Its state alone decides between the
                // failure message and the confirmation.
                var resultSync = await ClsMoeinSync.syncMoeinZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                // Any sync state other than ReturnFalse counts as success and leads to the
                // confirmation.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // The count shown with the confirmation comes from the first query, taken
                    // before the sync ran.
                    HandleCountSuccessAction(holder, result.count, "حسابهای جدید", "یکسان سازی", result,
                        "حسابهای جدید مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی حسابهای جدید",
                    message = "تمامی حسابهای جدید با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // A moein check with nothing unsynced passes with its closing state.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same flow for products, with the product count service, unsync join form and sync routine.
    /// </summary>
    public async Task ProductUnSyncAsync(ConflictHolder holder)
    {
        // Counts unsynced products of the ارقام kind.
        var result = await ClsProductUnSync.ProductUnSyncAsync(_contextGuid, (byte)EnUnsyncType.ارقام);
        switch (result.state)
        {
            // Unsynced product rows open the product unsync join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinProduct(_contextGuid),
                    (short)EnForms.frmUnConflictJoinProduct, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                // The waiter is created over holder.Owner cast to Form. An owner of another type
                // throws InvalidCastException before the sync starts.
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Syncs products for holder.ContextGuid while the waiter is open.
                var resultSync = await ClsProductSync.syncProductZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                // A ReturnFalse sync shows its own message and title, and the product step stays
                // where it is.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // On success, the confirmation uses the fixed product message rather than text
                    // built from the count.
                    HandleCountSuccessAction(holder, result.count, "کالاهای جدید", "یکسان سازی", result,
                        "کالاهای جدید مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی کالاهای جدید",
                    message = "تمامی کالاهای جدید با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // Passes the product step with its closing state.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same flow for product groups, using ProductGroupUnSync for the count and ProductGroupSync
    /// for the sync.
    /// </summary>
    public async Task ProductGroupUnSyncAsync(ConflictHolder holder)
    {
        // Counts unsynced product groups of the ارقام kind.
        var result = await ProductGroupUnSync.ProductGroupUnSyncAsync(_contextGuid, (byte)EnUnsyncType.ارقام);
        switch (result.state)
        {
            // Unsynced product-group rows open the product-group unsync join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinProductGroup(_contextGuid),
                    (short)EnForms.frmUnConflictJoinProductGroup, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Runs the product-group sync for holder.ContextGuid.
                var resultSync = await ProductGroupSync.syncProductGroupZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                // ReturnFalse is the only sync state treated as failure.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // The confirmation is asked only after a successful sync.
                    HandleCountSuccessAction(holder, result.count, "گروه کالاهای جدید", "یکسان سازی", result,
                        "گروه کالاهای جدید مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی گروه کالاهای جدید",
                    message = "تمامی گروه کالاهای جدید با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // Passes the product-group step with its closing state.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same flow for representative persons, using NamayandeShakhsUnSync and NamayandeShakhsSync.
    /// </summary>
    public async Task NamayandeShakhsUnSyncAsync(ConflictHolder holder)
    {
        // Counts unsynced representative persons of the ارقام kind.
        var result = await NamayandeShakhsUnSync.namayandeShakhsUnSyncAsync(_contextGuid, (byte)EnUnsyncType.ارقام);
        switch (result.state)
        {
            // Unsynced representative-person rows open its unsync join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinNamayandeShakhs(_contextGuid),
                    (short)EnForms.frmUnConflictJoinNamayandeShakhs, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Runs the representative-person sync while _wColor is shown.
                var resultSync = await NamayandeShakhsSync.syncNamayandeShakhsZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                // A failed sync shows the returned message, and the step is not advanced.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // The confirmation text is the fixed representative-person message.
                    HandleCountSuccessAction(holder, result.count, "نماینده شخص های جدید", "یکسان سازی", result,
                        "نماینده شخص های جدید مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی نماینده شخص های جدید",
                    message = "تمامی نماینده شخص های جدید با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // Passes the step with the representative-person closing state.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same flow for persons, with the persons count service, unsync join form and sync routine.
    /// </summary>
    public async Task ShakhsUnSyncAsync(ConflictHolder holder)
    {
        // Counts unsynced persons of the ارقام kind.
        var result = await ClsShakhsUnSync.shakhsUnSyncAsync(_contextGuid, (byte)EnUnsyncType.ارقام);
        switch (result.state)
        {
            // Unsynced person rows open the persons unsync join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinShakhs(_contextGuid),
                    (short)EnForms.frmUnConflictJoinShakhs, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Runs the persons sync for holder.ContextGuid.
                var resultSync = await ClsShakhsSync.syncShakhsZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                // Only ReturnFalse stops here. Every other sync state goes on to the confirmation.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // The count from the first query is forwarded but not printed, because a fixed
                    // message is passed.
                    HandleCountSuccessAction(holder, result.count, "اشخاص های جدید", "یکسان سازی", result,
                        "اشخاص های جدید مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی اشخاص های جدید",
                    message = "تمامی اشخاص های جدید با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // Passes the persons step with its closing state.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Same flow for person bank accounts.
    /// </summary>
    public async Task ShakhsBankUnSyncAsync(ConflictHolder holder)
    {
        // Counts unsynced person bank accounts of the ارقام kind.
        var result = await ClsShakhsBankUnSync.shakhsBankUnSyncAsync(_contextGuid, (byte)EnUnsyncType.ارقام);
        switch (result.state)
        {
            // Unsynced bank-account rows open the bank-account unsync join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinShakhsBank(_contextGuid),
                    (short)EnForms.frmUnConflictJoinShakhsBank, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Runs the bank-account sync for holder.ContextGuid.
                var resultSync = await ClsShakhsBankSync.syncShakhsBankZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                // A ReturnFalse sync shows its message, and the step stays current.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // On success, asks for confirmation using the fixed bank-account message.
                    HandleCountSuccessAction(holder, result.count, "حسابهای بانکی شخص های جدید", "یکسان سازی", result,
                        "حسابهای بانکی شخص های جدید مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی حسابهای بانکی شخص های جدید",
                    message = "تمامی حسابهای بانکی شخص های جدید با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // Passes the bank-account step with its closing state.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    #endregion

    #region UnSyncUpdate Action

    /// <summary>
    /// Only the count query receives EnUnsyncType. The ScalerData branch awaits syncHesabZawAsync,
    /// the same call HesabUnSyncAsync makes, with no type argument.
    /// </summary>
    public async Task HesabUnSyncUpdateAsync(ConflictHolder holder)
    {
        // Same as HesabUnSyncAsync, but it queries the اصلاحی set and opens the Update join form.
        var result = await ClsHesabUnSync.hesabUnSyncAsync(_contextGuid, (byte)EnUnsyncType.اصلاحی);
        switch (result.state)
        {
            // Rows of the اصلاحی set open the account Update join form and its EnForms number.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinHesabUpdate(_contextGuid),
                    (short)EnForms.frmUnConflictJoinHesabUpdate, result.state));
                break;
            // A text result is shown, and the step passes without a sync.
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            // This case has no braces, unlike the others. The resultSync variable is therefore
            // scoped to the whole switch.
            case EnReturnedState.ReturnScalerData:

                // The waiter is created exactly as in the other UnSync actions.
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // The sync takes only holder.ContextGuid, so it is not limited to the اصلاحی set.
                var resultSync = await ClsHesabSync.syncHesabZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                // A ReturnFalse sync stops the step with its message shown.
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // On success, the confirmation uses the fixed message for the اصلاحی accounts.
                    HandleCountSuccessAction(holder, result.count, "حسابهای اصلاحی", "یکسان سازی", result,
                        "حسابهای اصلاحی مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            // Nothing left in the اصلاحی set. The step passes with its closing state.
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی حسابهای اصلاحی",
                    message = "تمامی حسابهای اصلاحی با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                // The closing state is used only when the run ends here outside AUTO mode and
                // synchronising is declined.
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Moein Update variant. It counts with EnUnsyncType.اصلاحی and otherwise follows
    /// MoeinUnSyncAsync.
    /// </summary>
    public async Task MoeinUnSyncUpdateAsync(ConflictHolder holder)
    {
        var result = await ClsMoeinUnSync.MoeinUnSyncAsync(_contextGuid, (byte)EnUnsyncType.اصلاحی);
        switch (result.state)
        {
            // Opens the moein Update join form for rows of the اصلاحی set.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinMoeinUpdate(_contextGuid),
                    (short)EnForms.frmUnConflictJoinMoeinUpdate, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Uses the same moein sync routine as the ارقام variant.
                var resultSync = await ClsMoeinSync.syncMoeinZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // The confirmation shares its entity text with the account Update variant.
                    HandleCountSuccessAction(holder, result.count, "حسابهای اصلاحی", "یکسان سازی", result,
                        "حسابهای اصلاحی مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی حسابهای اصلاحی",
                    message = "تمامی حسابهای اصلاحی با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Product Update variant. It counts with EnUnsyncType.اصلاحی.
    /// </summary>
    public async Task ProductUnSyncUpdateAsync(ConflictHolder holder)
    {
        var result = await ClsProductUnSync.ProductUnSyncAsync(_contextGuid, (byte)EnUnsyncType.اصلاحی);
        switch (result.state)
        {
            // Opens the product Update join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinProductUpdate(_contextGuid),
                    (short)EnForms.frmUnConflictJoinProductUpdate, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Uses the same product sync routine as ProductUnSyncAsync.
                var resultSync = await ClsProductSync.syncProductZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // On success, asks for confirmation with the fixed message for the اصلاحی
                    // products.
                    HandleCountSuccessAction(holder, result.count, "کالاهای اصلاحی", "یکسان سازی", result,
                        "کالاهای اصلاحی مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی کالاهای اصلاحی",
                    message = "تمامی کالاهای اصلاحی با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Product-group Update variant. It counts with EnUnsyncType.اصلاحی.
    /// </summary>
    public async Task ProductGroupUnSyncUpdateAsync(ConflictHolder holder)
    {
        var result = await ProductGroupUnSync.ProductGroupUnSyncAsync(_contextGuid, (byte)EnUnsyncType.اصلاحی);
        switch (result.state)
        {
            // Opens the product-group Update join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinProductGroupUpdate(_contextGuid),
                    (short)EnForms.frmUnConflictJoinProductGroupUpdate, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Uses the same product-group sync routine as the ارقام variant.
                var resultSync = await ProductGroupSync.syncProductGroupZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // The confirmation uses the fixed message for the اصلاحی product groups.
                    HandleCountSuccessAction(holder, result.count, "گروه کالاهای اصلاحی", "یکسان سازی", result,
                        "گروه کالاهای اصلاحی مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی گروه کالاهای اصلاحی",
                    message = "تمامی گروه کالاهای اصلاحی با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Representative-person Update variant. It counts with EnUnsyncType.اصلاحی.
    /// </summary>
    public async Task NamayandeShakhsUnSyncUpdateAsync(ConflictHolder holder)
    {
        var result =
            await NamayandeShakhsUnSync.namayandeShakhsUnSyncAsync(_contextGuid, (byte)EnUnsyncType.اصلاحی);
        switch (result.state)
        {
            // Opens the representative-person Update join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinNamayandeShakhsUpdate(_contextGuid),
                    (short)EnForms.frmUnConflictJoinNamayandeShakhsUpdate, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Uses the same representative-person sync routine as the ارقام variant.
                var resultSync = await NamayandeShakhsSync.syncNamayandeShakhsZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // On success, asks for confirmation with the fixed message for this set.
                    HandleCountSuccessAction(holder, result.count, "نماینده شخص های اصلاحی", "یکسان سازی", result,
                        "نماینده شخص های اصلاحی مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی نماینده شخص های اصلاحی",
                    message = "تمامی نماینده شخص های اصلاحی با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Persons Update variant. It counts with EnUnsyncType.اصلاحی.
    /// </summary>
    public async Task ShakhsUnSyncUpdateAsync(ConflictHolder holder)
    {
        var result = await ClsShakhsUnSync.shakhsUnSyncAsync(_contextGuid, (byte)EnUnsyncType.اصلاحی);
        switch (result.state)
        {
            // Opens the persons Update join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinShakhsUpdate(_contextGuid),
                    (short)EnForms.frmUnConflictJoinShakhsUpdate, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Uses the same persons sync routine as ShakhsUnSyncAsync.
                var resultSync = await ClsShakhsSync.syncShakhsZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // On success, asks for confirmation with the fixed message for the اصلاحی
                    // persons.
                    HandleCountSuccessAction(holder, result.count, "اشخاص های اصلاحی", "یکسان سازی", result,
                        "اشخاص های اصلاحی مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی اشخاص های اصلاحی",
                    message = "تمامی اشخاص های اصلاحی با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    /// <summary>
    /// Bank-account Update variant. It counts with EnUnsyncType.اصلاحی.
    /// </summary>
    public async Task ShakhsBankUnSyncUpdateAsync(ConflictHolder holder)
    {
        var result = await ClsShakhsBankUnSync.shakhsBankUnSyncAsync(_contextGuid, (byte)EnUnsyncType.اصلاحی);
        switch (result.state)
        {
            // Opens the bank-account Update join form.
            case EnReturnedState.ReturnConflictData:
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmUnConflictJoinShakhsBankUpdate(_contextGuid),
                    (short)EnForms.frmUnConflictJoinShakhsBankUpdate, result.state));
                break;
            case EnReturnedState.ReturnStringMessage:
                HandleMessageSuccessAction(holder, result.message, result.title, result);
                break;
            case EnReturnedState.ReturnScalerData:
            {
                _wColor = new Waiter(Utilities.GetTranslate("درحال پردازش ..."),
                    (System.Windows.Forms.Form)holder.Owner);
                // Uses the same bank-account sync routine as the ارقام variant.
                var resultSync = await ClsShakhsBankSync.syncShakhsBankZawAsync(holder.ContextGuid);
                _wColor.Dispose();
                if (resultSync.state == EnReturnedState.ReturnFalse)
                {
                    Dialog.ConfirmShow(resultSync.message, resultSync.title);
                }
                else
                {
                    // On success, asks for confirmation with the fixed message for this set.
                    HandleCountSuccessAction(holder, result.count, "حسابهای بانکی شخص های اصلاحی", "یکسان سازی", result,
                        "حسابهای بانکی شخص های اصلاحی مغایرت دارند لطفا مغایرت های آن را برطرف نمایید .....");
                }

                break;
            }
            case EnReturnedState.ReturnNothing:
                var state = new ReturnedState {
                    title = "یکسان سازی حسابهای بانکی شخص های اصلاحی",
                    message = "تمامی حسابهای بانکی شخص های اصلاحی با موفقیت در حسابداری  اضافه گردیده اند لطفا همگام سازی را انجام دهید....",
                    messageType = 0,
                    returnType = (short)EnReturnedState.ReturnNothing
                };
                HandleSuccessAction(holder, state: state);
                break;
        }
    }

    #endregion

    #region Error Action

    /// <summary>
    /// Error actions in this style log any failure to load the list. A failed load shows neither
    /// result and does not advance to the next step.
    /// </summary>
    public async Task btnKol_OnClick(ConflictHolder holder)
    {
        // The waiter is a plain local released in finally, so it closes before the success step or
        // the modal card. A non-null Owner that is not a Form throws InvalidCastException before
        // the query starts.
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (System.Windows.Forms.Form)holder.Owner);
        // Starts as an empty list. If the query throws, the failed flag, not the list's contents,
        // keeps finally from showing either outcome.
        List<KolErrorView> list = new();
        var failed = false;
        try
        {
            // If the awaited call throws, this assignment never happens and list keeps its empty
            // value.
            list = (await KolErrorView.KolErrorViewAsync(holder.ContextGuid, EnSystem.Accounting, holder.Token)).value;
        }
        catch (Exception ex)
        {
            // The log receives the exception with an empty string and the method's name.
            WebErrorLog.Instance.StartLog(ex, "", "btnKol_OnClick");
            // The exception is not rethrown, so the task returned to the caller completes normally
            // even when the query failed.
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            // A null list or a null value from the service counts as empty, the same as no rows.
            if (!failed && list?.Any() != true)
            {
                // Passing is the only path in this method that advances the holder. Opening the
                // card leaves the index unchanged.
                HandleSuccessAction(holder);
            }
            else if (!failed)
            {
                // The form type passed here is the literal 1, not an EnForms value as in the other
                // regions.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmKolError(holder.ContextGuid, list), 1,
                    ReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Same flow as btnKol_OnClick, for the moein error view and its form.
    /// </summary>
    public async Task btnMoein_OnClick(ConflictHolder holder)
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (System.Windows.Forms.Form)holder.Owner);
        List<MoeinErrorView> list = new();
        var failed = false;
        try
        {
            // Queries moein errors for holder.ContextGuid, scoped to EnSystem.Accounting, and
            // unwraps .value.
            list = (await MoeinErrorView.MoeinErrorViewAsync(holder.ContextGuid, EnSystem.Accounting, holder.Token))
                .value;
        }
        catch (Exception ex)
        {
            // Logged under this method's name, and the flag stops finally from showing anything.
            WebErrorLog.Instance.StartLog(ex, "", "btnMoein_OnClick");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            // As in btnKol_OnClick, a null or empty list is a pass.
            if (!failed && list?.Any() != true)
            {
                HandleSuccessAction(holder);
            }
            else if (!failed)
            {
                // Opens the moein error card with form type 1 and the ReturnConflictData state.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmMoeinError(holder.ContextGuid, list), 1,
                    ReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Unlike the kol and moein checks, this query returns the list directly, with no .value step,
    /// and the card also receives holder.Access.
    /// </summary>
    public async Task btnDocumentError_OnClick(ConflictHolder holder)
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (System.Windows.Forms.Form)holder.Owner);
        List<DocumentWithoutSanadViewModel> list = new();
        var failed = false;
        try
        {
            // A null return counts as a pass, because finally tests it with the null-conditional
            // Any().
            list = await DocumentWithoutSanadViewModel.GetAllAsync(holder.ContextGuid, holder.Token);
        }
        catch (Exception ex)
        {
            // A failure is logged under this method's name, and nothing else happens.
            WebErrorLog.Instance.StartLog(ex, "", "btnDocumentError_OnClick");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            if (!failed && list?.Any() != true)
            {
                HandleSuccessAction(holder);
            }
            else if (!failed)
            {
                // The card is the frmDocumentError in the DocumentError namespace, given the rows
                // and the holder's access.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new DocumentError.frmDocumentError(holder.ContextGuid, list, holder.Access),
                    1, ReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Same finally-style flow, for product errors.
    /// </summary>
    public async Task btnProduct_OnClick(ConflictHolder holder)
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (System.Windows.Forms.Form)holder.Owner);
        List<ProductErrorView> list = new();
        var failed = false;
        try
        {
            // The extra argument 20 is passed through to the product error query as given.
            list = (await ProductErrorView.ProductErrorViewAsync(holder.ContextGuid, EnSystem.Accounting, holder.Token, 20)).value;
        }
        catch (Exception ex)
        {
            // Logged under this method's name. The failed flag suppresses both outcomes.
            WebErrorLog.Instance.StartLog(ex, "", "btnProduct_OnClick");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            // No rows, or a null value, passes the step.
            if (!failed && list?.Any() != true)
            {
                HandleSuccessAction(holder);
            }
            else if (!failed)
            {
                // The product error card also receives holder.Access.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new AccountingUi.Moghayerat.ProductError.frmProductError(holder.ContextGuid, list, holder.Access),
                    1, ReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Same finally-style flow, for product-group errors.
    /// </summary>
    public async Task btnProductGroup_OnClick(ConflictHolder holder)
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (System.Windows.Forms.Form)holder.Owner);
        List<ProductGroupErrorView> list = new();
        var failed = false;
        try
        {
            // Queries product-group errors scoped to EnSystem.Accounting and unwraps .value.
            list = (await ProductGroupErrorView.ProductGroupErrorViewAsync(holder.ContextGuid,
                EnSystem.Accounting, holder.Token)).value;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "", "btnProductGroup_OnClick");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            // An empty or null list passes. Any row opens the card.
            if (!failed && list?.Any() != true)
            {
                HandleSuccessAction(holder);
            }
            else if (!failed)
            {
                // Opens the product-group error card with form type 1.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmProductGroupError(holder.ContextGuid, list),
                    1, ReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// In this style the waiter is released by the using block. ShowErrorForm is modal, so the
    /// waiter stays open until the error form closes.
    /// </summary>
    public async Task btnSFHesab_OnClick(ConflictHolder holder)
    {
        // This message is shown without going through Utilities.GetTranslate, unlike the other
        // waiters.
        using (new Waiter("درحال پردازش ...", (System.Windows.Forms.Form)holder.Owner))
        {
            // If the call throws, the method returns from inside the using block, so the waiter is
            // disposed and neither outcome is shown.
            List<SpcHesabErrorViewModel> list = new();
            try
            {
                // Returns the list directly, with no value wrapper, like the document checks.
                list = await SpcHesabErrorViewModel.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "btnSFHesab_OnClick");
                return;
            }

            // An empty list passes. HandleSuccessAction runs inside the using block, so the waiter
            // is still open while any prompt it raises is shown.
            if (!list.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            else
            {
                // Unlike the finally-style checks, the form type is the card's EnForms number, and
                // the state is EnReturnedState.ReturnConflictData converted to ReturnedState.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmSpcHesabError(holder.ContextGuid, list), (short)EnForms.frmSpcHesabError,
                    EnReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Same using-style flow, for product-group rows of the Spc kind.
    /// </summary>
    public async Task btnSFProductGroup_OnClick(ConflictHolder holder)
    {
        using (new Waiter("درحال پردازش ...", (System.Windows.Forms.Form)holder.Owner))
        {
            List<SpcProductGroupErrorViewModel> list = new();
            try
            {
                // Queries the product-group Spc errors for holder.ContextGuid with the holder's
                // token.
                list = await SpcProductGroupErrorViewModel.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "btnSFProductGroup_OnClick");
                return;
            }

            // An empty list passes the step, with the waiter still open.
            if (!list.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            else
            {
                // The card is frmSpcProductGroupNotFoundError, and it is paired with the
                // EnForms.frmSpcProductGroupError number as written.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmSpcProductGroupNotFoundError(holder.ContextGuid, list), (short)EnForms.frmSpcProductGroupError,
                    EnReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Same using-style flow, for representative-person rows of the Spc kind.
    /// </summary>
    public async Task btnSpcNamayandeShakhs_OnClick(ConflictHolder holder)
    {
        using (new Waiter("درحال پردازش ...", (System.Windows.Forms.Form)holder.Owner))
        {
            List<SpcNamayandeShakhsErrorViewModel> list = new();
            try
            {
                // Queries the representative-person Spc errors with the holder's token.
                list = await SpcNamayandeShakhsErrorViewModel.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "btnSpcNamayandeShakhs_OnClick");
                return;
            }

            // No rows passes. Otherwise the card opens while the waiter is still shown.
            if (!list.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            else
            {
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmSpcNamayandeShakhsError(holder.ContextGuid, list), (short)EnForms.frmSpcNamayandeShakhsError,
                    EnReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Same using-style flow, for persons of the Spc kind.
    /// </summary>
    public async Task btnSpcShakhs_OnClick(ConflictHolder holder)
    {
        using (new Waiter("درحال پردازش ...", (System.Windows.Forms.Form)holder.Owner))
        {
            List<SpcShakhsErrorViewModel> list = new();
            try
            {
                // Queries the person Spc errors with the holder's token.
                list = await SpcShakhsErrorViewModel.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "btnSpcShakhs_OnClick");
                return;
            }

            if (!list.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            else
            {
                // Opens the person Spc card with its EnForms number.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmSpcShakhsError(holder.ContextGuid, list), (short)EnForms.frmSpcShakhsError,
                    EnReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Runs the same query as btnSanadError_OnClick, but opens the Spc sanad-document card with its
    /// EnForms number, and the waiter stays open over it.
    /// </summary>
    public async Task btnSpcSanadDocument_OnClick(ConflictHolder holder)
    {
        using (new Waiter("درحال پردازش ...", (System.Windows.Forms.Form)holder.Owner))
        {
            List<SanadWithoutDocumentViewModel> list = new();
            try
            {
                // A throw here is logged, and the method leaves without advancing the holder.
                list = await SanadWithoutDocumentViewModel.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "btnSpcSanadDocument_OnClick");
                return;
            }

            if (!list.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            else
            {
                // Opens the Spc sanad-document card with the ReturnConflictData state.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmSpcSanadDocumentError(holder.ContextGuid, list), (short)EnForms.frmSpcSanadDocumentError,
                    EnReturnedState.ReturnConflictData));
            }
        }
    }

    /// <summary>
    /// Back to the finally style, for product-attribute errors.
    /// </summary>
    public async Task btnProductAttribute_OnClick(ConflictHolder holder)
    {
        var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (System.Windows.Forms.Form)holder.Owner);
        List<ProductAttributeErrorView> list = new();
        var failed = false;
        try
        {
            // Queries product-attribute errors scoped to EnSystem.Accounting and unwraps .value.
            list = (await ProductAttributeErrorView.ProductAttributeErrorViewAsync(holder.ContextGuid,
                EnSystem.Accounting, holder.Token)).value;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "", "btnProductAttribute_OnClick");
            failed = true;
        }
        finally
        {
            waiter?.Dispose();
            // A null or empty list passes the step.
            if (!failed && list?.Any() != true)
            {
                HandleSuccessAction(holder);
            }
            else if (!failed)
            {
                // Opens the product-attribute error card with form type 1.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                    new frmProductAttributeError(holder.ContextGuid, list),
                    1, ReturnedState.ReturnConflictData));
            }
        }
    }

    #endregion

    #region Warning ConflictWithUnSync Action

    /// <summary>
    /// The warning actions finish synchronously. They only queue an informational closing message,
    /// shown if the user declines synchronising, and advance the holder.
    /// </summary>
    public Task JoinHesabConflictWithUnSyncAsync(ConflictHolder holder)
    {
        // messageType is 1 here, against 0 in the NotFought and UnSync closing states, so at the
        // end of the run this state may take the other branch of the EnMessageType.Information
        // test.
        var state = new ReturnedState {
            title = "بررسی مغایرت حساب با ارقام همساز نشده",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        // The step passes with no query at all. The message is kept only for the final No answer
        // to synchronising.
        HandleSuccessAction(holder, state: state);
        // Returns an already completed task, so a caller that awaits this action continues at
        // once.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Moein warning. It follows the same steps as the account warning, with its own title.
    /// </summary>
    public Task JoinMoeinConflictWithUnSyncAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت حساب معین با ارقام همساز نشده",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Product warning, with the product title. It passes immediately.
    /// </summary>
    public Task JoinProductConflictWithUnSyncAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت کالا با ارقام همساز نشده",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Product-group warning, with the product-group title. It passes immediately.
    /// </summary>
    public Task JoinProductGroupConflictWithUnSyncAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت گروه کالا با ارقام همساز نشده",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Representative-person warning. It passes immediately.
    /// </summary>
    public Task JoinNamayandeShakhsConflictWithUnSyncAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت نماینده شخص با ارقام همساز نشده",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Bank-account warning. It passes immediately.
    /// </summary>
    public Task JoinShakhsBankConflictWithUnSyncAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت حساب بانکی شخص با ارقام همساز نشده",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The title text repeats the bank-account wording, although this action belongs to accounts.
    /// </summary>
    public Task JoinHesabConflictWithUnSyncUpdateAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت حساب بانکی شخص با ارقام همساز نشده اصلاحی",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The title text repeats the bank-account wording, although this action belongs to moein
    /// accounts.
    /// </summary>
    public Task JoinMoeinConflictWithUnSyncUpdateAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت حساب بانکی شخص با ارقام همساز نشده اصلاحی",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Product warning for the اصلاحی set. Only the title text differs from the ارقام version.
    /// </summary>
    public Task JoinProductConflictWithUnSyncUpdateAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت کالا با ارقام همساز نشده اصلاحی",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Product-group warning for the اصلاحی set.
    /// </summary>
    public Task JoinProductGroupConflictWithUnSyncUpdateAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت گروه کالا با ارقام همساز نشده اصلاحی",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Representative-person warning for the اصلاحی set.
    /// </summary>
    public Task JoinNamayandeShakhsConflictWithUnSyncUpdateAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت نماینده شخص با ارقام همساز نشده اصلاحی",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Bank-account warning for the اصلاحی set. Its title matches the two account Update warnings
    /// above.
    /// </summary>
    public Task JoinShakhsBankConflictWithUnSyncUpdateAsync(ConflictHolder holder)
    {
        var state = new ReturnedState {
            title = "بررسی مغایرت حساب بانکی شخص با ارقام همساز نشده اصلاحی",
            message = "در صورت اعمال مغایرت هیچ مشکلی پیش نخواهد آمد و پس از همگام سازی ، بدلیل مغایرت با ارقام پیشین ، خطای ارقام رفع می شود",
            messageType = 1,
            returnType = (short)EnReturnedState.ReturnNothing
        };
        HandleSuccessAction(holder, state: state);
        return Task.CompletedTask;
    }

    #endregion

    /// <summary>
    /// Shows the returned text, then continues exactly as a plain success. The optional state is
    /// passed on to be shown when the user declines synchronising.
    /// </summary>
    private void HandleMessageSuccessAction(ConflictHolder holder, String message, String title,
        ReturnedState state = null)
    {
        // The box is requested with a fixed height of 160, and HandleSuccessAction runs only after
        // ShowCustom returns.
        MsgBox.ShowCustom(message, title, false, heightWindow: 160);
        // state may be null. In that case, declining the final sync goes straight to
        // FinallyAction.
        HandleSuccessAction(holder, state: state);
    }

    /// <summary>
    /// Asks whether to apply the counted conflicts. NextCycle runs before the dialog, so both
    /// answers continue from the advanced position.
    /// </summary>
    private void HandleCountSuccessAction(ConflictHolder holder, long count, String entity, String action,
        ReturnedState state, String message = null)
    {
        holder.NextCycle();
        // When no message is passed, the text is built from the count. For example, count 3 with
        // entity "کالا" gives "تعداد 3 کالا مغایرت دارند ...". The callers in the NotFought and
        // UnSync regions all pass a message, except the persons check.
        Dialog.ConfirmShow(message ?? "تعداد " + count + " " + entity + " مغایرت دارند   آیا مغایرت آنها را اعمال می کنید ؟",
            "مغایرت " + entity + " با پنجره " + entity, result => {
                // "No" resets the task index and resumes automatic handling. Any other answer
                // opens the error form that the helper picks for the holder's current form type
                // and result.
                if (result == System.Windows.Forms.DialogResult.No)
                {
                    holder.ResetErrorTaskIndex();
                    holder.AutoHandle();
                }
                else
                {
                    // The card, its form type and its state are read from the holder at the moment
                    // the user answers, through ConflictHolderHelper, not from this method's
                    // arguments.
                    ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(
                        ConflictHolderHelper.Instance.GetErrorForm(holder), (short)holder.TypeForm, holder.ResultValue));
                }
            });
    }

    /// <summary>
    /// Opens the conflict card modally over the form found from its owner handle. The calling
    /// action waits here until the card closes.
    /// </summary>
    private void ShowErrorForm(
        Tuple<CacheBaseForm, short, ReturnedState> tupleError)
    {
        // Uses the constructor's Guid even for the Error actions, which ran their queries with
        // holder.ContextGuid. The stored owner handle is the fourth argument.
        CardexNotFought errorControl = new(tupleError, _contextGuid, null, _owner);
        // The dialog parent is taken from the card's own Owner through findForm, not from
        // holder.Owner.
        errorControl.ShowDialog(((System.Windows.Forms.Form)errorControl.Owner).findForm());
    }

    /// <summary>
    /// Advances the holder after a step has succeeded. In AUTO mode it re-enters automatic handling
    /// on the remaining entities. Otherwise it either ends the run (all tasks done) or moves to the
    /// next task on a background task.
    /// </summary>
    private void HandleSuccessAction(ConflictHolder holder, int count = 0,
        ReturnedState state = null)
    {
        // The owner form is looked up before the holder changes. It is the form closed when the
        // user accepts synchronising.
        var owner = ((System.Windows.Forms.Form)holder.Owner).findForm();
        // NextCycle runs before the bounds check below, so the check sees the index after this
        // step. The index is wrapped back to the start when it has run past the entity list.
        holder.NextCycle();
        if (holder.Entitys.Count <= holder.Index) holder.ResetErrorTaskIndex();

        // AUTO takes the first case. Every other state value goes to default.
        switch (holder.State)
        {
            case EnAutoSyncState.AUTO:
            {
                // In AUTO mode, the entities already handled are dropped from both Nodes and
                // Entitys. The index is then reset, so AutoHandle starts at position zero of what
                // remains. For example, with 5 entities and Index 2, three remain and the index
                // becomes 0.
                holder.Nodes = holder.Nodes.Skip(holder.Index);
                // Entitys is materialised with ToList here, so its Count stays valid for the
                // bounds check on the next call.
                holder.Entitys = holder.Entitys.Skip(holder.Index).ToList();

                holder.ResetErrorTaskIndex();

                holder.AutoHandle();
                break;
            }
            default:
            {
                // Every task has run. The run ends here with an optional "no conflict" notice,
                // followed by the offer to synchronise.
                if (holder.Tasks.Count == holder.Index)
                {
                    // The "no conflict found" box is shown only when every node carries the finish
                    // type for this form type. Any other node result skips it, and the sync prompt
                    // is still shown.
                    if (holder.Nodes.All(t =>
                            t.NodeResultType == ConflictHolderHelper.Instance.GetNodeResultFinishType(
                                holder.TypeForm)))
                        MsgBox.ShowCustom("هیچ مغایرتی یافت نشد", "مغایرت", true);


                    // Only the first sentence and the title go through GetTranslate. The question
                    // after "<br/>" is passed as written.
                    Dialog.Show(Utilities.GetTranslate("کارتکس با موفقیت بروزرسانی شد") + "<br/>" + "آیا مایل به همگام سازی هستید؟",
                        Utilities.GetTranslate("همگام سازی"), buttons: System.Windows.Forms.MessageBoxButtons.YesNo,
                        callBackMethod: dialogResult => {
                            // Declining the sync shows the step's own closing message, if one was
                            // passed, before FinallyAction. Accepting closes the owner form
                            // instead, and FinallyAction is not called on that path.
                            if (dialogResult == System.Windows.Forms.DialogResult.No)
                            {
                                if (state != null)
                                {
                                    // An Information message goes to a message box and
                                    // FinallyAction runs straight after it. Any other type goes to
                                    // a dialog, and FinallyAction runs in that dialog's callback.
                                    if (state.messageType == EnMessageType.Information)
                                    {
                                        MsgBox.ShowCustom(state.message, state.title, true, true);

                                        holder.FinallyAction();
                                    }
                                    else
                                    {
                                        // The closing state's own messageType is passed to the
                                        // dialog as its type.
                                        Dialog.Show(state.message, state.title, state.messageType,
                                            callBackMethod: result => { holder.FinallyAction(); });
                                    }
                                }
                                else
                                {
                                    // With no closing state, a No answer ends the run directly.
                                    holder.FinallyAction();
                                }
                            }
                            else
                            {
                                // Closes the form found at the start of this method. FinallyAction
                                // is not called on this path.
                                owner.Close();
                            }
                        });
                }
                else
                {
                    // In this branch the task count differs from the index. When the count is
                    // smaller, the index is reset before being advanced, so the next task is
                    // chosen from the reset position.
                    if (holder.Tasks.Count < holder.Index) holder.ResetErrorTaskIndex();


                    // With 4 tasks and Index 2, the next task is 3. With 4 tasks and Index 6, the
                    // index is first reset and then incremented from the reset value.
                    holder.Index++;

                    // The marks and notification run inside the holder's async task. If the index
                    // has reached the task count, the cartex error mark is removed. Otherwise it
                    // is inserted, so the cartex stays flagged while tasks remain.
                    holder.AsyncTask(e => {
                        // Index is read again inside the task, so the test uses its value when the
                        // task runs.
                        if (holder.Index == holder.Tasks.Count)
                            ConflictHolderHelper.Instance.DeleteCartexErrorMark(holder.Id, _contextGuid);
                        else
                            ConflictHolderHelper.Instance.InsertCartexErrorMark(holder.Id, _contextGuid);

                        // Finish and the clearing of all conflict marks for this context happen
                        // before Notify, so observers see the marks already cleared.
                        holder.Finish();
                        ConflictHolderHelper.Instance.DeleteAllConflictMark(_contextGuid);

                        // State is also read again inside the task, so it reflects the holder when
                        // the task runs, after Finish, not when the default branch was chosen.
                        if (holder.State == EnAutoSyncState.AUTO && holder.Tasks.Count > holder.Index)
                            Thread.Sleep(1);
                        holder.Notify();
                        // Holds the task for about one second after Notify before the lambda
                        // returns.
                        Thread.Sleep(1000);
                    });
                }

                // Every default path leaves here. The end-of-run prompts and the background task
                // continue after this method returns.
                break;
            }
        }
    }
}
