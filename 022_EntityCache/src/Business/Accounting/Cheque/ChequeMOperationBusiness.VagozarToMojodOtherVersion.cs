/*
 * Records a change in a cheque's state as a new operation row and an accounting document (sanad).
 * VagozarToMojodAsync moves a cheque to ENUMCheck.در_موجودی and NaghdKardanAsync moves it to
 * ENUMCheck.نقد_شده. Both follow the same path: name and begin a transaction when the caller gave
 * none, read the cheque's last operation to continue its ordinal and old state, and load the
 * reception cheque. They then fill a ChequeMOperationBusiness with debit and credit accounts, save
 * it, force the cheque's status in the view repository and write the saved sanad's number back
 * onto the operation. Each step adds its outcome to one result object, and an error there ends the
 * flow early; exceptions are logged and added to the result instead of being thrown.
 */
namespace EntityCache.Business.Accounting.Cheque
{
    using EntityCache.Core.Repository.Accounting.Cheque;

    using PacketParser.BusinessLayer;
    using static PacketParser.DefaultsCoding.ParentDefaults;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces.Accounting.Cheque;
    using PacketParser.Filters.Configs;

    using Serilog;

    using System;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// <para>نوع عملیاتی که برای هر چک می توانید رخ دهد</para>
    /// </summary>
    public partial class ChequeMOperationBusiness
    {
        #region Methods
        /// <summary>
        /// Every database call below runs under tranName, so passing a caller's transaction name
        /// makes this work part of that transaction and leaves finishing it to the caller.
        /// Supplying oldOperation skips the lookup of the last operation.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VagozarToMojodAsync(string contextGuid
            , ChequeMOperationConfig config
            , ChequeMOperationBusiness oldOperation = null
            , System.Threading.CancellationToken token = default
            , string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this method owns the transaction: it makes a fresh GUID
            // name, begins the transaction and finishes it in the finally block.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            // Guards the finally block so it finishes a transaction only after the begin step was
            // reached; an exception thrown earlier, for example by the cashier lookup, leaves this
            // false.
            var transactionHasBeenCreated = false;
            try
            {
                // Defaults for a cheque with no earlier operation: the new row gets ordinal 1 and
                // records در_موجودی as its old state.
                var ordinal = 1;
                var oldState = ENUMCheck.در_موجودی;

                // Only the Shared system fills in a missing cashier. For other systems the caller
                // must set CashierGuid, because its Value is read unchecked when the operation is
                // built and a null would throw into the catch below.
                if (config.CashierGuid == null
                    && config.System == EnSystem.Shared)
                {
                    config.CashierGuid = Cashier.CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName),
                    ReturnedState.Normal);
                }

                transactionHasBeenCreated = true;

                // Get Cheque Last Operation
                if (oldOperation == null)
                {
                    // The lookup is given ENUMCheck.واگذارشده along with the cheque and operation
                    // guids.
                    oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, ENUMCheck.واگذارشده, token, tranName);
                }

                if (oldOperation != null)
                {
                    // Continues the cheque's operation sequence: a last operation with ordinal 3
                    // and new state واگذارشده gives this row ordinal 4 and old state واگذارشده.
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }

                // Get Cheque 
                var receptionCheque = await Cheque.ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                // Negative numbers and every SandoghBussines request fall back to sanad number 0.
                // For example, SanadNo -5 becomes 0, while 12 stays 12 outside SandoghBussines.
                if (config.SanadNo < 0
                    || config.System == EnSystem.SandoghBussines)
                {
                    config.SanadNo = 0;
                }

                // Built now so the debit tafsil chosen below can be copied into it; it is applied
                // only after the operation and its sanad have been saved.
                var forceUpdateConfig = new ViewChequeMForceUpdateConfig
                                            {
                                                ChequeGuid = config.ChequeGuid,
                                                Status = ENUMCheck.در_موجودی,
                                            };

                if (config.System != EnSystem.SandoghBussines && config.System != EnSystem.BackOffice)
                {
                    // Outside SandoghBussines and BackOffice, a cheque whose debit tafsil is
                    // CLSTafsil29766 is moved onto the first sandogh returned for the system.
                    if (receptionCheque?.DebitTafsilGuid ==
                                TafsilCoding.CLSTafsil29766)
                    {
                        var sandoghBusinesses = await SandoghBusiness.GetAllAsync(contextGuid, config.System, "", true, tranName, token);
                        if (sandoghBusinesses == null || !sandoghBusinesses.Any())
                        {
                            // Returns without adding an error, so no operation is written and the
                            // finally block still finishes an owned transaction using the current
                            // HasError.
                            return res;
                        }

                        // The change is made on the loaded cheque so the operation's debit tafsil
                        // below picks it up, and it is copied into the status update so the view
                        // gets the same value.
                        receptionCheque.DebitTafsilGuid = sandoghBusinesses.FirstOrDefault().Guid;
                        forceUpdateConfig.DebitTafsilGuid = receptionCheque.DebitTafsilGuid;
                    }
                }


                // The transfer value is carried over from the last operation, and the credit side
                // below mirrors that operation's debit moein and tafsil, so a last operation must
                // exist by this point.
                var chequeMOperation = new ChequeMOperationBusiness(contextGuid) { Avale2re_Transfer = oldOperation.Avale2re_Transfer };
                chequeMOperation.CashierGuid = config.CashierGuid.Value;
                chequeMOperation.DateM = config.DateM;
                chequeMOperation.ContextGuid = contextGuid;
                chequeMOperation.CreditMoeinGuid = oldOperation.DebitMoeinGuid;
                chequeMOperation.CreditTafsilGuid = oldOperation.DebitTafsilGuid;
                chequeMOperation.DateSabt = config.DateM;
                chequeMOperation.DebitMoeinGuid = MoeinCoding.CLSMoein29976;
                // The debit goes to CLSMoein29976 with the cheque's debit tafsil, falling back to
                // CLSTafsil29766 when the cheque has none.
                chequeMOperation.DebitTafsilGuid = receptionCheque.DebitTafsilGuid ?? TafsilCoding.CLSTafsil29766;
                // Reusing config.Guid lets the caller choose the operation's id; the same Guid is
                // used later to store the sanad number.
                chequeMOperation.Guid = config.Guid ?? Guid.NewGuid();
                chequeMOperation.GuidCheque = config.ChequeGuid;
                chequeMOperation.IsCreditTafsilAffective = false;
                chequeMOperation.IsDebitTafsilAffective = true;
                chequeMOperation.Modified = DateTime.Now;
                chequeMOperation.NewState = ENUMCheck.در_موجودی;
                chequeMOperation.OldState = oldState;
                // Narrowed to short, so the ordinal must stay within short's range.
                chequeMOperation.Ordinal = (short)ordinal;
                chequeMOperation.SanadNO = config.SanadNo;
                chequeMOperation.SanadSt = SanadSt.Movaghat;
                chequeMOperation.Status = true;
                chequeMOperation.StatusId = config.SanadStatusId;
                chequeMOperation.SanadDesc = config.SanadDesc;
                chequeMOperation.Price = receptionCheque.Price;

                // A caller-supplied description wins; otherwise one is composed from the cheque's
                // number, bank name and due date.
                if (string.IsNullOrEmpty(chequeMOperation.SanadDesc))
                {
                    chequeMOperation.SanadDesc = $"تبدیل چک واگذار شده به موجود چک ({receptionCheque?.Number}) {receptionCheque?.BankName} سررسید {receptionCheque?.DateSh}";
                }
                // Saving the operation yields the sanad as the returned info's value. Any error
                // here ends the method before the status is touched.
                var createSanadReturnInfo = await chequeMOperation.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(createSanadReturnInfo);
                if (res.HasError)
                {
                    return res;
                }

                var sanad = createSanadReturnInfo.value;

                // Called with HasError and without the fourth argument that the finally block
                // passes, after the save and before the status and sanad number updates.
                res.AddReturnedValue(
                    await ClsCache.TransactionDestiny(
                        contextGuid,
                        tranName,
                        res.HasError));
                if (res.HasError)
                {
                    return res;
                }

                // The view's cheque status is forced only after the save succeeded, so a failed
                // save leaves the cheque's listed status unchanged.
                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
                if (res.HasError)
                {
                    return res;
                }

                // The sanad number is read from the saved sanad inside the same transaction and
                // written onto the operation row found by its Guid.
                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(
                        chequeMOperation.Guid,
                        await sanad.GetSanadNoAsync(tranName: tranName, token: token),
                        token,
                        tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception becomes part of the result, so callers check HasError rather than
                // catching; the finally block then passes that HasError on.
                res.AddReturnedValue(e);
            }
            finally
            {
                // Only a transaction this method began is finished here, using the final HasError;
                // a caller-supplied tranName is left for the caller to finish.
                if (autoTran
                    && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(
                     contextGuid,
                     tranName,
                     res.HasError,
                     true));
                }
            }

            return res;

        }

        /// <summary>
        /// Records the cashing of a cheque. The caller can seed the ordinal and old state through
        /// config, and the debit tafsil comes from config rather than from the cheque.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> NaghdKardanAsync(string contextGuid
            , ChequeMOperationConfig config
            , System.Threading.CancellationToken token = default
            , string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var transactionHasBeenCreated = false;
            try
            {
                // Config values act as defaults: a null Ordinal gives 1 and a null OldState gives
                // در_موجودی.
                var ordinal = config.Ordinal ?? 1;
                var oldState = config.OldState ?? ENUMCheck.در_موجودی;

                if (config.CashierGuid == null
                    && config.System == EnSystem.Shared)
                {
                    config.CashierGuid = Cashier.CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName),
                    ReturnedState.Normal);
                }

                transactionHasBeenCreated = true;

                // Get Cheque Last Operation
                var oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, tranName: tranName, token: token);
                // For SandoghBussines the last operation is ignored and the config ordinal and old
                // state are kept. Elsewhere, a last operation with ordinal 2 yields ordinal 3,
                // with its NewState as the old state.
                if (oldOperation != null
                    && config.System != EnSystem.SandoghBussines)
                {
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }

                if (config.SanadNo < 0
                    || config.System == EnSystem.SandoghBussines)
                {
                    config.SanadNo = 0;
                }

                var receptionCheque = await Cheque.ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                // No transfer value is carried into a cashing operation.
                var chequeMOperation = new ChequeMOperationBusiness(contextGuid) { Avale2re_Transfer = null };
                chequeMOperation.CashierGuid = config.CashierGuid.Value;
                chequeMOperation.DateM = config.DateM;
                chequeMOperation.ContextGuid = contextGuid;
                // Credits CLSMoein29976 and debits CLSMoein7, both against config.DebitTafsilGuid
                // as the tafsil.
                chequeMOperation.CreditMoeinGuid = MoeinCoding.CLSMoein29976;
                chequeMOperation.CreditTafsilGuid = config.DebitTafsilGuid;
                chequeMOperation.DateSabt = config.DateM;
                chequeMOperation.DebitMoeinGuid = MoeinCoding.CLSMoein7;
                chequeMOperation.DebitTafsilGuid = config.DebitTafsilGuid;
                chequeMOperation.Guid = config.Guid ?? Guid.NewGuid();
                chequeMOperation.GuidCheque = config.ChequeGuid;
                chequeMOperation.IsCreditTafsilAffective = false;
                chequeMOperation.IsDebitTafsilAffective = true;
                chequeMOperation.Modified = DateTime.Now;
                chequeMOperation.NewState = ENUMCheck.نقد_شده;
                chequeMOperation.OldState = oldState;
                chequeMOperation.Ordinal = (short)ordinal;
                chequeMOperation.SanadNO = config.SanadNo;
                chequeMOperation.SanadSt = SanadSt.Movaghat;
                chequeMOperation.Status = true;
                chequeMOperation.SanadDesc = config.SanadDesc;
                chequeMOperation.StatusId = config.SanadStatusId;
                chequeMOperation.Price = receptionCheque.Price;

                if (string.IsNullOrEmpty(chequeMOperation.SanadDesc))
                {
                    chequeMOperation.SanadDesc = $"نقد کردن چک ({receptionCheque?.Number}) {receptionCheque?.BankName} سررسید {receptionCheque?.DateSh}";
                }

                var createSanadReturnInfo = await chequeMOperation.SaveAsync(config.System, true, token, true, 10, tranName);

                res.AddReturnedValue(createSanadReturnInfo);
                if (res.HasError)
                {
                    return res;
                }

                var sanad = createSanadReturnInfo.value;
                // The saved sanad is assigned as the result's value, so the caller receives it.
                res.value = sanad;

                res.AddReturnedValue(
                    await ClsCache.TransactionDestiny(
                        contextGuid,
                        tranName,
                        res.HasError));

                // The status update is built after saving so it can use the saved operation's
                // debit tafsil and date.
                var forceUpdateConfig = new ViewChequeMForceUpdateConfig
                                            {
                                                ChequeGuid = config.ChequeGuid,
                                                Status = ENUMCheck.نقد_شده,
                                            };

                // A null or empty debit tafsil skips the lookup and leaves Place and DateToPlace
                // unset. Otherwise Place takes the tafsil's name, or an empty string when the
                // lookup returns null.
                if ((chequeMOperation?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var tafsil = await TafsilBusiness.GetAsync(contextGuid, tafsilGuid: chequeMOperation.DebitTafsilGuid.Value, tranName: tranName, token: token);
                    forceUpdateConfig.Place = tafsil?.Name ?? "";
                    forceUpdateConfig.DateToPlace = chequeMOperation.DateM;
                }

                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
                if (res.HasError)
                {
                    return res;
                }

                // The sanad number is read from the saved sanad and stored on the operation row by
                // its Guid.
                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(
                        chequeMOperation.Guid,
                        await sanad.GetSanadNoAsync(tranName: tranName, token: token),
                        token,
                        tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran
                    && transactionHasBeenCreated)
                {
                    // Only a transaction begun by this method is finished here, using the final
                    // HasError.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(
                     contextGuid,
                     tranName,
                     res.HasError,
                     true));
                }
            }

            return res;
        }
        #endregion
    }
}
