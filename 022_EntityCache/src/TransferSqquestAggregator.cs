/*
 * Collects progress messages for a data transfer and decides which transfer steps count as already
 * done. The Add* methods wrap a message in a TransferReport stamped with the current time and
 * queue it in MessageBuffer, where a consumer takes reports in the order they were posted. Each
 * transfer step has its own TransferSqquestObject holding a completion source, a result and a
 * progress callback. GetDatabaseHistoryAsync starts from the TransferSettings saved for
 * ContextGuid and switches further step flags on, based on two stored values and on whether
 * SqlServerTableInformation.GetAllAsync returns anything for fixed lists of table names.
 * CheckTransferAsync calls it and reports whether every required step flag is true.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;

namespace EntityCache
{
    /// <summary>
    /// An instance is tied to one context through ContextGuid, and every table lookup in
    /// GetDatabaseHistoryAsync goes through SqlServerTableInformation, so both should be set before
    /// the history methods run.
    /// </summary>
    public class TransferSqquestAggregator : IHasContext
    {
        #region ***--- ctor ---***

        /// <summary>
        /// Only stores its arguments; no settings are loaded and no tables are queried until
        /// GetDatabaseHistoryAsync is called.
        /// </summary>
        public TransferSqquestAggregator(string contextGuid, ISqlServerTableInformation sqlServerTableInformation)
        {
            SqlServerTableInformation = sqlServerTableInformation;
            ContextGuid = contextGuid;
        }

        #endregion

        #region ***--- Properties ---***

        /// <summary>
        /// Overall result object, created once with the aggregator; the property is get-only, so
        /// every caller sees the same instance.
        /// </summary>
        public ReturnedSaveFuncInfo ReturnedResult { get; } = new ReturnedSaveFuncInfo();

        /// <summary>
        /// Unbounded queue filled by AddData; reports wait here until a consumer receives them, and
        /// they come out in the order they were posted.
        /// </summary>
        public BufferBlock<TransferReport> MessageBuffer { get; } = new BufferBlock<TransferReport>();

        /// <summary>
        /// One tracker per transfer step, each created with the aggregator and never replaced
        /// because the properties are get-only; code running a step and code waiting on it meet
        /// through the same object.
        /// </summary>
        public TransferSqquestObject CusTitle { get; } = new TransferSqquestObject();
        public TransferSqquestObject CusGroup { get; } = new TransferSqquestObject();
        public TransferSqquestObject Customers { get; } = new TransferSqquestObject();
        public TransferSqquestObject PrdVahed { get; } = new TransferSqquestObject();
        public TransferSqquestObject PrdGroup { get; } = new TransferSqquestObject();
        public TransferSqquestObject Product { get; } = new TransferSqquestObject();
        public TransferSqquestObject AnbarGardani { get; } = new TransferSqquestObject();
        public TransferSqquestObject HesabType { get; } = new TransferSqquestObject();
        public TransferSqquestObject HesabGroup { get; } = new TransferSqquestObject();
        public TransferSqquestObject DiscountCoupon { get; } = new TransferSqquestObject();
        public TransferSqquestObject Barcode { get; } = new TransferSqquestObject();
        public TransferSqquestObject Serial { get; } = new TransferSqquestObject(); 
        public TransferSqquestObject Kol { get; } = new TransferSqquestObject();
        public TransferSqquestObject TafsilGroup { get; } = new TransferSqquestObject();
        public TransferSqquestObject Moein { get; } = new TransferSqquestObject();
        public TransferSqquestObject Tafsil { get; } = new TransferSqquestObject();
        public TransferSqquestObject Cashier { get; } = new TransferSqquestObject();
        public TransferSqquestObject ServiceGroup { get; } = new TransferSqquestObject();
        public TransferSqquestObject ServiceVahed { get; } = new TransferSqquestObject();
        public TransferSqquestObject Service { get; } = new TransferSqquestObject();
        public TransferSqquestObject Depot { get; } = new TransferSqquestObject();
        public TransferSqquestObject ProductAttribute { get; } = new TransferSqquestObject();
        public TransferSqquestObject User { get; } = new TransferSqquestObject();
        public TransferSqquestObject Decimal { get; } = new TransferSqquestObject();
        public TransferSqquestObject DecimalUpdate { get; } = new TransferSqquestObject();
        public TransferSqquestObject ShortCut { get; } = new TransferSqquestObject();
        public TransferSqquestObject Lottery { get; } = new TransferSqquestObject();
        public TransferSqquestObject LotteryScore { get; } = new TransferSqquestObject();
        public TransferSqquestObject CustomerMotefareghe { get; } = new TransferSqquestObject();
        public TransferSqquestObject Vam { get; } = new TransferSqquestObject();
        public TransferSqquestObject CustomerCard { get; } = new TransferSqquestObject();
        public TransferSqquestObject ProductList { get; } = new TransferSqquestObject();
        public TransferSqquestObject TafsilList { get; } = new TransferSqquestObject();
        public TransferSqquestObject DasteCheck { get; } = new TransferSqquestObject();
        public TransferSqquestObject MoeinTafsliGroupRelation { get; } = new TransferSqquestObject();
        public TransferSqquestObject Desc { get; } = new TransferSqquestObject();
        public TransferSqquestObject AghsatM { get; } = new TransferSqquestObject();
        public TransferSqquestObject AghsatSh { get; } = new TransferSqquestObject();
        public TransferSqquestObject CheckedSave { get; } = new TransferSqquestObject();
        public TransferSqquestObject Resid { get; } = new TransferSqquestObject();
        public TransferSqquestObject DepotTransfer { get; } = new TransferSqquestObject();
        public TransferSqquestObject Log { get; } = new TransferSqquestObject();
        public TransferSqquestObject Settings { get; } = new TransferSqquestObject();
        public TransferSqquestObject OrderService { get; } = new TransferSqquestObject();
        public TransferSqquestObject VisitorArea { get; } = new TransferSqquestObject();
        public TransferSqquestObject Wage { get; } = new TransferSqquestObject();
        public TransferSqquestObject FileInfo { get; } = new TransferSqquestObject();
        public TransferSqquestObject CustomerRole { get; } = new TransferSqquestObject();
        public TransferSqquestObject ReportGenerator { get; } = new TransferSqquestObject();
        public TransferSqquestObject SanadStatusReport { get; } = new TransferSqquestObject();
        public TransferSqquestObject TableRelationShip { get; } = new TransferSqquestObject();
        public TransferSqquestObject Sanad { get; } = new TransferSqquestObject();
        public TransferSqquestObject OrderSell { get; } = new TransferSqquestObject();
        public TransferSqquestObject OrderBuy { get; } = new TransferSqquestObject();
        public TransferSqquestObject OrderBackBuy { get; } = new TransferSqquestObject();
        public TransferSqquestObject OrderBackSell { get; } = new TransferSqquestObject();
        public TransferSqquestObject OrderZayeat { get; } = new TransferSqquestObject();
        public TransferSqquestObject PishFactor { get; } = new TransferSqquestObject();
        public TransferSqquestObject Reception { get; } = new TransferSqquestObject();
        public TransferSqquestObject Pardakht { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeMOperation { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeShOperation { get; } = new TransferSqquestObject();
        public TransferSqquestObject Tolid { get; } = new TransferSqquestObject();
        public TransferSqquestObject TolidFormula { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeShPardakhtani { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeShEntezami { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeMMojod { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeMEntezami { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeMKharjShode { get; } = new TransferSqquestObject();
        public TransferSqquestObject ChequeMVagozar { get; } = new TransferSqquestObject();

        /// <summary>
        /// Key for every LocalSettingBusiness lookup in GetDatabaseHistoryAsync; it is settable, so
        /// changing it between calls changes which stored settings are read.
        /// </summary>
        public string ContextGuid { get; set; }
        public ISqlServerTableInformation SqlServerTableInformation { get; set; }

        #endregion

        #region ***--- Private Action ---***

        /// <summary>
        /// Shared path for all Add* methods: stamps the report with local DateTime.Now, leaves
        /// Image null and posts it to MessageBuffer. Any exception is logged and not thrown, so a
        /// reporting failure does not stop the step that reported.
        /// </summary>
        private void AddData(ReturnedState state, string groupName, string desc)
        {
            try
            {
                var transferReport = new TransferReport
                {
                    State = state,
                    Description = desc,
                    Date = DateTime.Now,
                    GroupName = groupName
                };
                MessageBuffer.Post(transferReport);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each wrapper fixes one state and one literal group name, so a consumer can group
        /// reports; product, other, account and customer messages each carry their own group text
        /// with Error, Information or Success.
        /// </summary>
        public void AddProductError(string desc)
        {
            AddData(ReturnedState.Error, "کالاها و خدمات", desc);
        }

        public void AddProductInformation(string desc)
        {
            AddData(ReturnedState.Information, "کالاها و خدمات", desc);
        }

        public void AddProductSuccess(string desc)
        {
            AddData(ReturnedState.Success, "کالاها و خدمات", desc);
        }

        public void AddOtherError(string desc)
        {
            AddData(ReturnedState.Error, "سایر", desc);
        }

        public void AddOtherInformation(string desc)
        {
            AddData(ReturnedState.Information, "سایر", desc);
        }

        public void AddOtherSuccess(string desc)
        {
            AddData(ReturnedState.Success, "سایر", desc);
        }

        public void AddAccountError(string desc)
        {
            AddData(ReturnedState.Error, "حساب ها", desc);
        }

        public void AddAccountInformation(string desc)
        {
            AddData(ReturnedState.Information, "حساب ها", desc);
        }

        public void AddAccountSuccess(string desc)
        {
            AddData(ReturnedState.Success, "حساب ها", desc);
        }

        public void AddCustomerError(string desc)
        {
            AddData(ReturnedState.Error, "اشخاص", desc);
        }

        public void AddCustomerInformation(string desc)
        {
            AddData(ReturnedState.Information, "اشخاص", desc);
        }

        public void AddCustomerSuccess(string desc)
        {
            AddData(ReturnedState.Success, "اشخاص", desc);
        }
        #endregion

        /// <summary>
        /// Builds the effective settings: saved flags are kept as loaded, and every check below can
        /// only switch a flag to true, never back to false.
        /// </summary>
        public async Task<TransferSettings> GetDatabaseHistoryAsync()
        {
            // Stays null if loading the saved settings throws, and in that case null is what the
            // method returns after logging.
            TransferSettings setting = null;
            try
            {
                var settingSaved = await LocalSettingBusiness.GetTransferSettingAsync(ContextGuid);

                // With nothing saved, all flags start from the TransferSettings defaults.
                setting = settingSaved ?? new TransferSettings();

                // The two stored values decide the first and second groups of steps; all later
                // groups depend only on table lookups.
                var valTransferLevel1 =await LocalSettingBusiness.GetAsync(ContextGuid, "transferDataFromV5ToV6Key");
                // A missing value counts as false without calling ParseToBoolean; a present value
                // enables the first group only when it parses as true.
                var transferLevel1 =valTransferLevel1 !=null && valTransferLevel1.ParseToBoolean();

                var valTransferLevel2 =await LocalSettingBusiness.GetAsync(ContextGuid, "TransferLevel2");
                var transferLevel2 = valTransferLevel2 !=null&&valTransferLevel2.ParseToBoolean();

                var transferLevel3 = false;
                var transferLevel4 = false;
                var transferLevel5 = false;
                var transferLevel6 = false;
                var transferTolid = false;

                #region Level3

                // Level3 becomes true when GetAllAsync returns null or an empty result for these
                // names; for example, a non-empty result leaves Sanad at its saved value.
                var tableNames = new[]
                {
                    "BankBankEnteghal", "BankBardashteNaghd", "BankKasreKarmozd", "BankVarizeNaghd",
                    "SandoghSandoghEnteghal", "BankVarizeSood"
                };
                var sanads = await SqlServerTableInformation.GetAllAsync(tableNames);
                if (sanads == null || sanads.Any() == false)
                    transferLevel3 = true;

                #endregion

                #region Level1

                // The first stored flag marks the whole block of base-data steps complete at once.
                if (transferLevel1)
                {
                    setting.CusTitle = true;
                    setting.CusGroup = true;
                    setting.Customers = true;
                    setting.PrdVahed = true;
                    setting.PrdGroup = true;
                    setting.Product = true;
                    setting.AnbarGardani = true;
                    setting.HesabType = true;
                    setting.HesabGroup = true;
                    setting.Kol = true;
                    setting.TafsilGroup = true;
                    setting.Moein = true;
                    setting.Tafsil = true;
                    setting.ServiceGroup = true;
                    setting.ServiceVahed = true;
                    setting.Service = true;
                    setting.Depot = true;
                    setting.User = true;
                    setting.Decimal = true;
                    setting.DecimalUpdate = true;
                    setting.Lottery = true;
                    setting.LotteryScore = true;
                    setting.CustomerMotefareghe = true;
                    setting.Vam = true;
                    setting.CustomerCard = true;
                    setting.ProductList = true;
                    setting.TafsilList = true;
                    setting.DasteCheck = true;
                    setting.MoeinTafsliGroupRelation = true;
                    setting.Desc = true;
                    setting.AghsatM = true;
                    setting.AghsatSh = true;
                    setting.CheckedSave = true;
                    setting.Resid = true;
                    setting.DepotTransfer = true;
                    setting.Settings = true;
                    setting.OrderService = true;
                }

                #endregion

                #region Level2

                // The second stored flag adds only VisitorArea and TableRelationShip.
                if (transferLevel2)
                {
                    setting.VisitorArea = true;
                    setting.TableRelationShip = true;
                }

                #endregion

                #region Level4

                // Region labels and variable numbers are offset here: transferLevel3 drives this
                // region and sets only Sanad.
                if (transferLevel3)
                {
                    setting.Sanad = true;
                }

                #endregion

                #region Level5

                // Same pattern for the cheque tables: a null or empty result marks both cheque
                // operation steps complete, and otherwise their saved values stand.
                tableNames = new[]
                {
                    "CheckeVosol", "CheckMBargasht", "CheckSHBargasht", "CheckSHEbtal", "CheckSHPardakht", "BankCheck",
                    "SandoghCheck"
                };
                var cheque = await SqlServerTableInformation.GetAllAsync(tableNames);
                if (cheque == null || cheque.Any() == false)
                    transferLevel4 = true;
                if (transferLevel4)
                {
                    setting.ChequeMOperation = true;
                    setting.ChequeShOperation = true;
                }

                #endregion

                #region Level6

                tableNames = new[]
                {
                    "Sanad", "SanadDetail", "VSanadDetail"
                };
                // Sanads is a separate flag from Sanad set earlier; this one depends only on the
                // three tables listed here.
                var sanad = await SqlServerTableInformation.GetAllAsync(tableNames);
                if (sanad == null || sanad.Any() == false)
                    transferLevel5 = true;
                if (transferLevel5)
                    setting.Sanads = true;

                #endregion

                #region Level7

                tableNames = new[]
                {
                    "Serial", "Serial_Mojood"
                };
                // A null or empty result for the serial tables marks PrdSerials complete.
                var serial = await SqlServerTableInformation.GetAllAsync(tableNames);
                if (serial == null || serial.Any() == false)
                    transferLevel6 = true;
                if (transferLevel6)
                    setting.PrdSerials = true;

                #endregion

                #region Level8

                tableNames = new[]
                {
                    "Tolid", "Tolid_Export", "Tolid_formula", "Tolid_Formula_Export", "Tolid_Formula_Hazine", "Tolid_Formula_Mavad","Tolid_Hazine","Tolid_Mavad"
                };
                // A null or empty result for these tables marks both Tolid and TolidFormula
                // complete together.
                var tolids = await SqlServerTableInformation.GetAllAsync(tableNames);
                if (tolids == null || tolids.Any() == false)
                    transferTolid = true;
                if (transferTolid)
                {
                    setting.Tolid = true;
                    setting.TolidFormula = true;
                }

                #endregion
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed; flags already set before it remain in the
                // returned object, so the result can be partly updated.
                Serilog.Log.Error(e, "");
            }

            return setting;
        }
        /// <summary>
        /// Returns true only when every listed flag is true. OrderSell, OrderBuy, OrderBackSell,
        /// OrderBackBuy, OrderZayeat, PishFactor, Reception and Pardakht are never set by
        /// GetDatabaseHistoryAsync, so they must already be true in the saved settings.
        /// </summary>
        public async Task<bool> CheckTransferAsync()
        {
            var transferSettingCompleted = false;
            try
            {
                var setting = await GetDatabaseHistoryAsync();
                // Uses the non-short-circuit & operator, so every flag is read; for bool operands
                // the result is the same as with &&. Example: all flags true except VisitorArea
                // gives false.
                transferSettingCompleted = setting.CusTitle &
                                           setting.CusGroup &
                                           setting.Customers &
                                           setting.PrdVahed &
                                           setting.PrdGroup &
                                           setting.Product &
                                           setting.AnbarGardani &
                                           setting.HesabType &
                                           setting.HesabGroup &
                                           setting.Kol &
                                           setting.TafsilGroup &
                                           setting.Moein &
                                           setting.Tafsil &
                                           setting.ServiceGroup &
                                           setting.ServiceVahed &
                                           setting.Service &
                                           setting.Depot &
                                           setting.User &
                                           setting.Decimal &
                                           setting.DecimalUpdate &
                                           setting.Lottery &
                                           setting.LotteryScore &
                                           setting.CustomerMotefareghe &
                                           setting.Vam &
                                           setting.CustomerCard &
                                           setting.ProductList &
                                           setting.TafsilList &
                                           setting.DasteCheck &
                                           setting.MoeinTafsliGroupRelation &
                                           setting.Desc &
                                           setting.AghsatM &
                                           setting.AghsatSh &
                                           setting.CheckedSave &
                                           setting.Resid &
                                           setting.DepotTransfer &
                                           setting.Settings &
                                           setting.OrderService &
                                           setting.TableRelationShip &
                                           setting.VisitorArea &
                                           setting.Sanad &
                                           setting.OrderSell &
                                           setting.OrderBuy &
                                           setting.OrderBackSell &
                                           setting.OrderBackBuy &
                                           setting.OrderZayeat &
                                           setting.PishFactor &
                                           setting.Reception &
                                           setting.Pardakht &
                                           setting.ChequeMOperation &
                                           setting.ChequeShOperation &
                                           setting.Sanads &
                                           setting.PrdSerials &
                                           setting.Tolid &
                                           setting.TolidFormula;
            }
            catch (Exception e)
            {
                // Unlike GetDatabaseHistoryAsync, a failure here is logged and then rethrown, so
                // the caller sees the exception instead of a false result.
                Serilog.Log.Error(e, "");
                throw;
            }

            return transferSettingCompleted;
        }
    }

    /// <summary>
    /// Per-step state shared between the code that runs a step and the code that waits for it or
    /// shows its progress.
    /// </summary>
    public class TransferSqquestObject
    {
        /// <summary>
        /// Created once per object; a TaskCompletionSource completes only once, so each instance
        /// signals a single outcome for its step.
        /// </summary>
        public TaskCompletionSource<bool> TaskStatus { get; } = new TaskCompletionSource<bool>();
        /// <summary>
        /// The setter is private, so outside code can change the contents of this result object but
        /// cannot replace it.
        /// </summary>
        public ReturnedSaveFuncInfo Result { get; private set; } = new ReturnedSaveFuncInfo();

        /// <summary>
        /// Optional progress callback; it is null until a caller assigns one, so any caller
        /// invoking it must allow for that.
        /// </summary>
        public Action<PercenteCompletedEventArgs> PercentageAction { get; set; }
    }
}
