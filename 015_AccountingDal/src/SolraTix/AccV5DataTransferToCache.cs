/*
 * Copies an accounting database into a cache-backed context in ordered stages, collecting every
 * step's outcome in one ReturnedSaveFuncInfo. SyncDataAsync first builds the cache and
 * pre-validates. It then runs many independent base-data transfers concurrently, followed by
 * sequential stages: defaults, sanad scripts and transfer, validation, orders/receptions/payments,
 * kardex, cheques, serials, production and product indexing. A single TransferSettings object
 * loaded from the aggregator is shared by all steps; it is saved after each concurrent transfer
 * finishes and again in the finally block. Most stages end the run early when an error has
 * accumulated, yet the finally block always restores multi-user mode and raises
 * TransferHasBeenFinished.
 */
using AccountingDal;
using BackUpDLL;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Fendador;
using EntityCache.Interfaces.Sync;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using AccountingDal.Fendador;
using PacketParser.Filters.Configs;
using Serilog;
using SolraTix.Sanad;
using SolraTix.Tolid;
using SolraTix.ChequeOperation;
using SolraTix.TableRelationShip;

namespace SolraTix;

/// <summary>
/// One instance drives one transfer run; the private helpers below are only called from
/// SyncDataAsync.
/// </summary>
public class AccV5DataTransferToCache
{
    /// <summary>
    /// Source database connection, used for reading the database name, validation and the base-data
    /// transfers; later script stages use the context's own connection string instead.
    /// </summary>
    private readonly string _connectionString;
    private TransferParameter _param;
    /// <summary>
    /// Progress and result aggregator carried inside the parameter object; every transfer step
    /// reports through it, and caught exceptions are also pushed into its ReturnedResult.
    /// </summary>
    public TransferSqquestAggregator Transferwaiter => _param.TransferWaiter;

    /// <summary>
    /// Raised from the finally block of SyncDataAsync, so subscribers receive the accumulated
    /// result on success, early return and exception alike.
    /// </summary>
    public event EventHandler<ReturnedSaveFuncInfo> TransferHasBeenFinished;

    public AccV5DataTransferToCache(string connectionString, TransferParameter param)
    {
        _param = param;
        _connectionString = connectionString;
    }

    /// <summary>
    /// Each stage's result is merged into ret, and ret.HasError is checked between stages so that
    /// later stages never run on top of a failed one. Exceptions are caught, logged and merged
    /// rather than thrown, so callers read failures only from the returned value or the event.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SyncDataAsync()
    {

        ReturnedSaveFuncInfo ret = new();
        TransferSettings settings = null;
        string dbname = "";
        try
        {
            // Read before anything else so the finally block has the name when it resets the user
            // mode.
            dbname = BackUpDLL.DataBaseAction.Instance.GetDbName(_connectionString);

            // The cache must exist before the validator and the Save calls use the context; any
            // failure inside is only logged there, so the run continues.
            await CreateNewCacheInstanceAsync(_param.ContextGuid, _param.ContextGuidVersion5,
                _param.PersistenceAggregator);

            var cls = new Validator(_connectionString, _param.ContextGuid, _param.ContextGuidVersion5);
            // Validation failures end the run before any data is transferred; the finally block
            // still runs.
            ret.AddReturnedValue(await cls.PreValidationAsync(_param.ContextGuid, _param.System));
            if (ret.HasError)
            {
                return ret;
            }


            // Filled by the clsDepot and clsProduct tasks below and read only after every task has
            // finished, by the depot and product status updates.
            List<Guid> depotList = new List<Guid>();
            List<Guid> productList = new List<Guid>();

            // Loaded once and shared by every task; its flags, such as Sanads and the cheque
            // flags, decide which parts are skipped or redone.
            settings = await Transferwaiter.GetDatabaseHistoryAsync();

            // Every Task.Run starts at once, so these transfers run concurrently with no ordering
            // between them.
            List<Task<ReturnedSaveFuncInfo>> taskList = new List<Task<ReturnedSaveFuncInfo>>
            {
                Task.Run(() => clsPrdVahed.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() => clsPrdGroup.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() => clsDepot.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter, depotList, settings)),
                Task.Run(() => clsProduct.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    _param.IsUpdateAccount, Transferwaiter, productList, settings)),
                Task.Run(() => clsListProduct.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() => clsHesabGroup.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() => clsHesabType.SaveOnAccountingV5(_param.ContextGuid, _connectionString, Transferwaiter,
                    settings)),
                Task.Run(() => ClsTafsilGroup.SaveOnAccountingV5(_param.ContextGuid, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() => clsHesabTree.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    _param.IsUpdateAccount, Transferwaiter, false, settings, _param.Token)),
                Task.Run(() => clsListTafsil.SaveOnAccountingV5(_param.ContextGuid, _connectionString, Transferwaiter,
                    settings)),
                Task.Run(() => clsMoeinTafsilGroup.SaveOnAccountingV5(_param.ContextGuid, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() =>
                    clsUserACC.SaveOnAccountingV5(_param.ContextGuid, _param.System, Transferwaiter, true, settings)),
                Task.Run(() => clsServiceGroup.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() => clsServiceVahed.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter,
                    settings)),
                Task.Run(() => clsCusTitle.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter,
                    settings)),
                Task.Run(() => clsCusGroup.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter,
                    settings)),
                Task.Run(() => clsCustomer.SaveMotefaregheOnAccountingV5(
                    _param.ContextGuid, _connectionString, Transferwaiter, settings)),
                Task.Run(() => clsCustomer.SaveOnAccountingV5(_param.ContextGuid,
                    _param.System, _connectionString, Transferwaiter,
                    settings)),
                Task.Run(() => clsCustomerCard.SaveOnAccountingV5(_param.ContextGuid, _connectionString, Transferwaiter,
                    settings)),
                Task.Run(() => clsServices.SaveOnAccountingV5(_param.ContextGuid, _connectionString,
                    _param.IsUpdateAccount, Transferwaiter,
                    settings)),
                Task.Run(() => clsDecimalUpdate.SaveOnAccountingV5(_param.ContextGuid, _connectionString, Transferwaiter,
                    settings)),
                Task.Run(() => clsDecimal.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter,
                    settings)),
                Task.Run(() =>
                    clsLottery.SaveOnAccountingV5(_param.ContextGuid, _connectionString, Transferwaiter, settings)),
                Task.Run(() => clsLotteryScore.SaveOnAccountingV5(_param.ContextGuid, _connectionString, Transferwaiter,
                    settings)),
                Task.Run(() => clsVam.SaveOnAccountingV5(_param.ContextGuid, _param.System,
                    _connectionString, Transferwaiter, settings)),
                Task.Run(() => clsChequeBook.SaveOnAccountingV5(_param.ContextGuid, _connectionString,
                    Transferwaiter,
                    settings)),
                Task.Run(() => clsOrderService.SaveOnAccountingV5(_connectionString, Transferwaiter, settings)),
                Task.Run(() =>
                    clsDesc.SaveOnAccountingV5(_param.ContextGuid,
                        _param.System, Transferwaiter, settings)),
                Task.Run(() => clsPrdAnbarGardani.SaveOnAccountingV5(_param.ContextGuid, _param.System, Transferwaiter,
                    settings)),
                Task.Run(() =>
                    clsAghsatAshkhas.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                        Transferwaiter, settings)),
                Task.Run(() => clsAghsatShakhsi.SaveOnAccountingV5(_param.ContextGuid, _param.System, _connectionString,
                    Transferwaiter, settings)),
                Task.Run(() => clsCheckedSave.SaveOnAccountingV5(_param.ContextGuid, Transferwaiter, settings)),
                Task.Run(() => clsResid.SaveOnAccountingV5(_param.ContextGuid, Transferwaiter, settings)),
                Task.Run(() => clsDepotTransfer.SaveOnAccountingV5(_param.ContextGuid, _param.System, Transferwaiter,
                    settings)),
                Task.Run(() => clsLocalSettings.SaveOnAccountingV5(_param.ContextGuid, Transferwaiter, settings)),
                Task.Run(() => clsBazaryab.SaveOnAccountingV5(_param.ContextGuid, Transferwaiter, settings)),
                Task.Run(() => new clsTableRelationShip(_param.ContextGuid)
                    .SaveOnAccountingV5(Transferwaiter, settings))
            };
            // Drains the tasks in completion order: each finished task is removed, its result
            // merged and the settings saved, so progress is persisted after every single transfer
            // rather than only at the end.
            while (taskList != null && taskList.Any())
            {
                var w = await Task.WhenAny(taskList);
                taskList.Remove(w);
                // w has already completed; awaiting it yields its result, or rethrows its
                // exception into the catch below, which leaves the remaining results unread.
                ret.AddReturnedValue(await w);
                if (settings != null)
                {
                    ret.AddReturnedValue(await settings.SaveAsync(_param.ContextGuid));
                }
            }

            // Both status updates start before the second clsUserACC call and run alongside it;
            // they need the depot and product lists, which are complete because every first-phase
            // task has finished.
            var finalTask = Task.WhenAll(ChangeDepotStatusAsync(_param.ContextGuid, EnSystem.OnlyAccounting, depotList),
                ChangeProductStatusAsync(_param.ContextGuid, EnSystem.OnlyAccounting, productList));
            // Second clsUserACC pass, with the flag false this time; the first pass, with true,
            // ran in the concurrent batch.
            ret.AddReturnedValue(await clsUserACC.SaveOnAccountingV5(_param.ContextGuid, _param.System, Transferwaiter, false, settings));

            await finalTask;

            // Same TransferDefault shape, with only Hesabs set, that CreateNewCacheInstanceAsync
            // placed on the aggregator.
            ret.AddReturnedValue(await AddDefaults.InsertDefaultDataAsync(EnSystem.Both, ENSource.Script,
                _param.ContextGuid,
                new TransferDefault(false)
                {
                    Hesabs = true
                }));
            // First error check since validation, so errors from the concurrent batch and the
            // status updates are caught here.
            if (ret.HasError)
            {
                return ret;
            }

            // Skipped internally when settings already marks sanads as transferred.
            ret.AddReturnedValue(await TransferSanadAsync(_param.ContextGuid, settings));
            if (ret.HasError)
            {
                return ret;
            }

            // The cache's AccDatabaseManager is cast to ContextHolder; a cast failure lands in the
            // catch block.
            ret.AddReturnedValue(await clsSanadTransfer.TransferSanadAsync(_param.ContextGuid,
                (ContextHolder)ClsCache.GetCache(_param.ContextGuid).AccDatabaseManager, Transferwaiter, settings));

            if (ret.HasError)
            {
                return ret;
            }

            // This script's result is merged but not checked on its own; any error it adds is
            // caught by the check after SanadDetValidationAsync.
            ret.AddReturnedValue(await RunScript.Instance.RunAsync(
                BackupSettingsRepo.GetInstance(_param.ContextGuid), "acc_TransferUserLog", false,
                ENSource.Script, AccountingDal.Properties.Resources.TransferUserLog,
                _param.ContextGuid.GetSqlConnectionString(), 30));


            // Runs after both sanad transfers and the user-log script, so it checks the final
            // sanad detail rows.
            ret.AddReturnedValue(await cls.SanadDetValidationAsync());
            if (ret.HasError)
            {
                return ret;
            }

            // No check follows this script directly; the next check comes after the kardex and
            // cheque stage.
            ret.AddReturnedValue(await RunScript.Instance.RunAsync(
                BackupSettingsRepo.GetInstance(_param.ContextGuid), "acc_TransferAvalDore", false,
                ENSource.Script, AccountingDal.Properties.Resources.TransferAvalDore,
                _param.ContextGuid.GetSqlConnectionString(), 30));
            // Orders, receptions and payments transfer concurrently; the latter two also receive
            // the aggregator's percentage callbacks to report progress.
            taskList = new List<Task<ReturnedSaveFuncInfo>>
            {
                Task.Run(() => clsOrder.TransferAsync(_param.ContextGuid, _param.ContextGuidVersion5, Transferwaiter,
                    settings)),
                Task.Run(() => ClsReception.TransferAsync(_param.ContextGuid, _param.ContextGuidVersion5, Transferwaiter,
                    settings, Transferwaiter.Reception.PercentageAction, 10)),
                Task.Run(() => ClsPardakht.TransferAsync(_param.ContextGuid, _param.ContextGuidVersion5, Transferwaiter,
                    settings, Transferwaiter.Pardakht.PercentageAction, 10)),
            };

            ret.AddReturnedValue(await Task.WhenAll(taskList));

            // Kardex is rebuilt from a start date fifty years back, after the document transfers
            // and before cheques; its return value is not added to ret.
            await Task.Run(() => KardexBusiness.FillAsync(_param.ContextGuid, _param.System, null, null, DateTime.Now.AddYears(-50)));
            // A one-item list, so the cheque transfer goes through the same WhenAll-and-merge
            // pattern as the other stages.
            taskList = new List<Task<ReturnedSaveFuncInfo>>
            {
                Task.Run(() => TransferChequeAsync(_param.ContextGuid, Transferwaiter, settings)),
            };
            ret.AddReturnedValue(await Task.WhenAll(taskList));

            if (ret.HasError)
            {
                return ret;
            }

            // Serial transfer runs only when the earlier stages have left no error.
            ret.AddReturnedValue(await RunScript.Instance.RunAsync(
                BackupSettingsRepo.GetInstance(_param.ContextGuid), "acc_TransferSerials", false,
                ENSource.Script, AccountingDal.Properties.Resources.TransferSerials,
                _param.ContextGuid.GetSqlConnectionString(), 30));
            if (ret.HasError)
            {
                return ret;
            }

            // Production formulas and production records transfer concurrently, each reporting
            // through its own percentage callback.
            taskList = new List<Task<ReturnedSaveFuncInfo>>
            {
                Task.Run(() => clsTolidFormula.TransferAsync(_param.ContextGuid, _param.ContextGuidVersion5,
                    Transferwaiter, settings,
                    Transferwaiter.TolidFormula.PercentageAction)),
                Task.Run(() => clsTolid.TransferAsync(_param.ContextGuid, _param.ContextGuidVersion5, Transferwaiter,
                    settings,
                    Transferwaiter.Tolid.PercentageAction))
            };
            ret.AddReturnedValue(await Task.WhenAll(taskList));

            if (ret.HasError)
            {
                return ret;
            }

            // Product indexing is the last step; its outcome is not merged into ret.
            await IndexEntityBusiness.IndexProductsAsync(_param.ContextGuid, this, null);
        }
        catch (Exception e)
        {
            // The exception is recorded in ret and in the aggregator's result, so both the caller
            // and whoever watches the aggregator see it.
            ret.AddReturnedValue(e);
            Log.Error(e, "");
            Transferwaiter.ReturnedResult.AddReturnedValue(e);
        }
        finally
        {
            // Runs on every exit path, including the early returns above, leaving the database in
            // multi-user mode.
            await DataBaseAction.Instance.SetDatabaseUserModeAsync(dbname, _connectionString, DatabaseUserMode.Multiple);
            if (settings != null)
            {
                // Final save, so flags changed after the last in-loop save, such as Sanads, are
                // persisted; its result also reaches the event.
                ret.AddReturnedValue(await settings.SaveAsync(_param.ContextGuid));
            }

            // ret is passed as is, including the settings save result above.
            TransferHasBeenFinished?.Invoke(this, ret);
        }

        return ret;
    }


    #region 1

    /// <summary>
    /// Sets Manfi to false and saves each depot id collected during the depot transfer; ids that no
    /// longer resolve are skipped. A null or empty list returns an empty result, and an exception
    /// stops the loop while keeping the depots already saved.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> ChangeDepotStatusAsync(string contextGuid, EnSystem system, List<Guid> lst)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (lst == null || lst.Count <= 0) return res;
            foreach (var x in lst)
            {
                var ob = await DepotBusiness.GetAsync(contextGuid, x);
                if (ob != null)
                {
                    ob.Manfi = false;
                    res.AddReturnedValue(await ob.SaveAsync(system, CancellationToken.None, false));
                }
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }

        return res;
    }

    /// <summary>
    /// Sets Mojodi to ProductMojodiSt.Second and saves each product id collected during the product
    /// transfer. Missing products are skipped, a null or empty list returns an empty result, and an
    /// exception ends the loop with the earlier saves kept.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> ChangeProductStatusAsync(string contextGuid, EnSystem system,
        List<Guid> lst)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (lst == null || lst.Count <= 0) return res;
            foreach (var x in lst)
            {
                var ob = await ProductBusiness.GetAsync(contextGuid, x);
                if (ob != null)
                {
                    ob.Mojodi = ProductMojodiSt.Second;
                    res.AddReturnedValue(await ob.SaveAsync(false, "", "", 0, CancellationToken.None, system, true));
                }
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }

        return res;
    }

    /// <summary>
    /// Fills the cheque operation data, then, when neither cheque flag is set, clears earlier
    /// ASType 60 rows before transferring the M operations and then the Sh operations. Each step
    /// stops the chain on error.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> TransferChequeAsync(string contextGuid,
        TransferSqquestAggregator transferwaiter, TransferSettings sett)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            res.AddReturnedValue(await clsData.FillChequeOperationAsync(contextGuid, contextGuid.GetSqlConnectionString(), true));
            if (res.HasError)
            {
                return res;
            }

            // The cleanup runs only when both ChequeMOperation and ChequeShOperation are false; if
            // either is set, the existing rows are kept.
            if (!sett.ChequeMOperation && !sett.ChequeShOperation)
            {
                // The update must run before the delete in the same batch, because the balance is
                // summed from the rows being deleted. For a MoeinGuid with rows Credit 100/Debit 0
                // and Credit 0/Debit 30, ballance is 70, so that Acc_Moein row's Account grows by
                // 70.
                string updateTafsilBallanceCommandMoueinFromSanadDetializr =
                    @"update Acc_Moein  set Account = Account + ballance
                        from Acc_Moein inner join 
                        (
                            select MoeinGuid,
                                sum(Credit - Debit) as ballance
                                from Acc_ViewSanadDetail
                                where ASType = 60
                                group by MoeinGuid
                        ) as ballanceMoein on ballanceMoein.MoeinGuid = Acc_Moein.Guid
                        Delete From Acc_ViewSanadDetail where ASType=60";

                string sanadDetailCommand = "Delete FROM Acc_SanadDet where ASType=60";
                string chequeMOpeartionCommand = "truncate table AcC_ChequeMOperation";
                string chequeShOpeartionCommand = "truncate table AcC_ChequeShOperation";
                
                // The four commands run one after another on a single connection without a
                // transaction, so each one commits on its own in the order written.
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {


                    
                    var cmd = new SqlCommand(updateTafsilBallanceCommandMoueinFromSanadDetializr, cn);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                    cmd = new SqlCommand(sanadDetailCommand, cn);
                    await cmd.ExecuteNonQueryAsync();

                    cmd = new SqlCommand(chequeMOpeartionCommand, cn);
                    await cmd.ExecuteNonQueryAsync();

                    cmd = new SqlCommand(chequeShOpeartionCommand, cn);
                    await cmd.ExecuteNonQueryAsync();

                    cn.Close();
                }
            }

            // Progress is reported through this instance's Transferwaiter, which is the same
            // object SyncDataAsync passes in as transferwaiter.
            res.AddReturnedValue(await clsChequeMOperation.TransferAsync(contextGuid, transferwaiter, sett,
                Transferwaiter.ChequeMOperation.PercentageAction));
            // An error in the M operations prevents the Sh operations from running.
            if (res.HasError)
            {
                return res;
            }

            res.AddReturnedValue(await ClsChequeShOperation.TransferAsync(contextGuid, transferwaiter, sett,
                Transferwaiter.ChequeShOperation.PercentageAction));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }

        return res;
    }

    /// <summary>
    /// Runs the sanad script only when sett.Sanads is false. The finally block records success in
    /// that flag, so a later run skips the script once it has succeeded. When skipped, res is
    /// empty, so the flag is written back as true.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> TransferSanadAsync(string contextGuid, TransferSettings sett)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (sett.Sanads)
            {
                return res;
            }

            res.AddReturnedValue(await RunScript.Instance.RunAsync(
                BackupSettingsRepo.GetInstance(contextGuid), "acc_TransferSanads", false,
                ENSource.Script, AccountingDal.Properties.Resources.TransferSanads,
                contextGuid.GetSqlConnectionString(), 30));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }
        finally
        {
            // A failed script run or an exception leaves Sanads false, so the script is attempted
            // again on the next run.
            sett.Sanads = !res.HasError;
        }

        return res;
    }

    #endregion

    /// <summary>
    /// Sets the aggregator's TransferDefault before initializing the cache so the initialization
    /// sees it. The instance is chosen by contextGuidVersion5 but uses the connection string of
    /// contextGuid.
    /// </summary>
    private static async Task CreateNewCacheInstanceAsync(string contextGuid, string contextGuidVersion5,
        IUserInterfaceAggregator aggregator)

    {
        try
        {
            aggregator.TransferDefault = new TransferDefault(false)
            {
                Hesabs = true
            };
            await AccountingDal.Settings.BazsaziData.Bazsazi.AccountingBazsaziInstanceFactory.Get(contextGuidVersion5).InitCacheAsync(contextGuidVersion5,
                contextGuid.GetSqlConnectionString(), false,
                null, aggregator);
        }
        catch (Exception e)
        {
            // Errors are only logged; the caller is not told, and SyncDataAsync goes on to
            // validation.
            Log.Error(e, "");
        }
    }
}
