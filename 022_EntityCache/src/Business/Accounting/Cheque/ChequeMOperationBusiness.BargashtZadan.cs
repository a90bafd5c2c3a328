/*
 * Marks a received cheque as bargashti by building a new cheque operation, saving it to produce a
 * voucher (SanadBusiness), forcing the cheque view's status, and writing the voucher number back
 * onto the operation. The operation's debit accounts come from the cheque or its reception. Its
 * credit accounts depend on the state the cheque held before, taken from its last operation.
 * Errors are gathered in the returned object rather than thrown. The method either joins the
 * caller's named transaction or opens and ends its own.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
  public partial class ChequeMOperationBusiness : IChequeMOperation
  {
    /// <summary>
    /// The returned value is the voucher created by the save. It is set even if the later status or
    /// voucher number steps add errors.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BargashtZadanAsync(string contextGuid,
      ChequeMOperationConfig config, ChequeMOperationBusiness oldOperation = null, CancellationToken token = default,
      string tranName = "")
    {
      ReturnedSaveFuncInfoWithValue<SanadBusiness> returned = new();
      // An empty tranName means the method owns the transaction and names it with a fresh Guid; a
      // given name joins the caller's transaction, which this method does not end.
      bool localTransaction = string.IsNullOrEmpty(tranName);
      if (localTransaction)
      {
        Guid guid = Guid.NewGuid();
        tranName = guid.ToString();
      }

      bool isTransactionSuccess = false;
      try
      {
        // These defaults (ordinal 1, old state Mojod) stand when no earlier operation exists or
        // the request comes from the mobile app.
        int ordinal = config.Ordinal ?? 1;
        ENUMCheck oldState = config.OldState ?? ENUMCheck.Mojod;
        {
          Guid? selectionCashierGuid = config.CashierGuid;
          // The cashier is filled in only for the Accounting system; the operation below reads
          // CashierGuid.Value, so it must be known by then.
          if (!selectionCashierGuid.HasValue && config.System == EnSystem.Accounting)
          {
            config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
          }
        }
        if (localTransaction)
        {
          returned.AddReturnedValue(
              await ClsCache.GetCache(contextGuid).AccDatabaseManager
            .BeginTransactionAsync(tranName));
        }

        // The flag is set only after the begin step is reached, so an exception thrown before it
        // skips the finally block's TransactionDestiny call.
        isTransactionSuccess = true;
        ReceptionCheckBusiness viewCheckM =
            await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

        if (oldOperation == null)
        {
          oldOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid,
            config.Guid, null, token, tranName);
        }

        //در سمت وب
        if (oldOperation != null && config.System != EnSystem.MobileApp)
        {
          // Example: a previous operation with ordinal 3 and state vagozarshode gives ordinal 4
          // and old state vagozarshode. Any other previous state throws, and the catch block
          // records that as an error.
          if (oldOperation.NewState is ENUMCheck.Mojod or ENUMCheck.vagozarshode)
          {
            ordinal = checked(oldOperation.Ordinal + 1);
            oldState = oldOperation.NewState;
          }
          else if (oldOperation.NewState == ENUMCheck.Transferred)
          {
            ordinal = checked((oldOperation?.Ordinal ?? 0) + 1);
            oldState = ENUMCheck.Transferred;
          }
          else
          {
            throw new NotImplementedException();
          }
        }

        // A negative voucher number, or any mobile app request, is reset to 0.
        if (config.SanadNo < 0 || config.System == EnSystem.MobileApp)
        {
          config.SanadNo = 0;
        }

        ReceptionBusiness reception =
          await viewCheckM.GetReceptionMasterAsync(config.System, token, tranName);
        // Debit side: a cheque that is not Aval2re uses its reception's moein, or CLSMoein9 when
        // there is no reception, along with the reception's tafsil. An Aval2re cheque needs both
        // payer GUIDs to be set.
        ChequeMOperationBusiness op = new(contextGuid)
        {
          Avale2re_Transfer = null,
          CashierGuid = config.CashierGuid.Value,
          DateM = config.DateM,
          ContextGuid = contextGuid,
          DateSabt = config.DateM,
          Guid = config.Guid ?? Guid.NewGuid(),
          GuidCheque = config.ChequeGuid,
          IsDebitTafsilAffective = true,
          IsCreditTafsilAffective = true,
          Modified = DateTime.Now,
          NewState = ENUMCheck.bargashti,
          OldState = oldState,
          Ordinal = checked((short)ordinal),
          SanadNO = config.SanadNo,
          SanadSt = SanadSt.DontCreated,
          Status = true,
          DebitMoeinGuid = !viewCheckM.Aval2re
            ? reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9
            : viewCheckM.A2re_PardazandeMoeinGuid.Value,
          DebitTafsilGuid = !viewCheckM.Aval2re ? reception?.TafsilGuid : viewCheckM.A2re_PardazandeTafsilGuid.Value,
          SanadDesc = config.SanadDesc,
          StatusId = config.SanadStatusId,
          IsSanadAffective = true,
        };
        // When the config gives no description, one is built from the cheque number, bank name and
        // due date.
        if (String.IsNullOrEmpty(op.SanadDesc))
        {
          op.SanadDesc = "برگشت زدن چک (" + viewCheckM?.Number + ") " + viewCheckM?.BankName + " سررسید " +
                         viewCheckM?.DateSh;
        }
        // The credit side reverses whatever account held the cheque in its previous state.
        if (oldState == ENUMCheck.Mojod)
        {
          AccGlobalSettings cacheSetting =
            await LocalSettingBusiness.GetSettingAsync(contextGuid, token);

          op.CreditMoeinGuid = cacheSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
          op.CreditTafsilGuid = viewCheckM?.DebitTafsilGuid ??
                                cacheSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
        }
        else if (oldState == ENUMCheck.vagozarshode)
        {
          // For vagozarshode, the credit goes to CLSMoein29978 with the previous operation's debit
          // tafsil, and credit tafsil is marked not affective.
          op.IsCreditTafsilAffective = false;
          op.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29978;
          op.CreditTafsilGuid = oldOperation.DebitTafsilGuid;
        }
        else if (oldState == ENUMCheck.Transferred)
        {
          // A null Avale2re_Transfer counts as false. In that case the credit account comes from
          // the master payment of the cheque's first payment record; otherwise the previous
          // operation's debit accounts are reused.
          if (!(oldOperation?.Avale2re_Transfer).GetValueOrDefault())
          {
            PardakhtCheckMBusiness pardakhtCheck = (await PardakhtCheckMBusiness.GetAllAsync(contextGuid,
              config.ChequeGuid, token, tranName))?.FirstOrDefault();
            PardakhtBusiness pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheck.MasterGuid, true,
              token, tranName);
            op.CreditMoeinGuid = pardakht?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
            op.CreditTafsilGuid = pardakht?.TafsilGuid;
          }
          else
          {
            op.CreditMoeinGuid = oldOperation.DebitMoeinGuid;
            op.CreditTafsilGuid = oldOperation.DebitTafsilGuid;
          }
        }
        else
        {
          throw new NotImplementedException();
        }
        ReturnedSaveFuncInfoWithValue<SanadBusiness> ret =
            await op.SaveAsync(config.System, true, token, true, 10, tranName);
        returned.AddReturnedValue(ret);
        // An early return still runs the finally block, which ends an owned transaction with
        // HasError true.
        if (returned.HasError)
        {
          return returned;
        }

        SanadBusiness sanad = ret.value;
        returned.value = sanad;
        // Saves an owned transaction's changes right after the save with the current error state;
        // the status update and voucher number writes that follow run in the same transaction.
        if (localTransaction)
          returned.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, returned.HasError, false));
        // The cheque view's status is forced to bargashti so it matches the operation just saved.
        ViewChequeMForceUpdateConfig forceUpdateConfig = new()
        {
          ChequeGuid = config.ChequeGuid,
          Status = ENUMCheck.bargashti,
        };
        returned.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
          .ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
        if (returned.HasError)
        {
          return returned;
        }

        IChequeMOperationRepository chequeMOperation =
          ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation;
        // The voucher number is read back from the saved voucher and written onto this operation's
        // record.
        Guid opGuid = op.Guid;
        returned.AddReturnedValue(await chequeMOperation.SetSanadNoAsync(opGuid,
          await sanad.GetSanadNoAsync(token, tranName), token, tranName));
      }
      catch (Exception ex)
      {
        // Exceptions, including the unsupported-state throws and checked overflows such as an
        // ordinal above short.MaxValue, are logged and added to the result instead of escaping.
        Log.Error(ex, "");
        returned.AddReturnedValue(ex);
      }
      finally
      {
        // An owned transaction is ended here with the final error state, covering both a normal
        // finish and an early return.
        if (localTransaction && isTransactionSuccess)
        {
          returned.AddReturnedValue(
              await ClsCache.TransactionDestiny(contextGuid, tranName, returned.HasError, true));
        }
      }

      return returned;
    }
  }
}
