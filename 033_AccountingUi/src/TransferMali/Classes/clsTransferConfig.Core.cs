using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.TransferMali.Classes.Configs;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;

namespace AccountingUi.TransferMali.Classes
{
    /// <summary>
    /// One run of the base-data transfer from the current fiscal year (ContextGuid) into the new
    /// one (ContextGuidTransferMaliYear). The transfer steps (the other pieces of this class) run
    /// side by side and wait for each other through TransferWaiter.
    /// </summary>
    public partial class clsTransferConfig : IHasContext
    {
        /// <summary>
        /// Serializes InitNewCacheAsync, so two calls never replace the new-year cache at once.
        /// </summary>
        private readonly SemaphoreSlim _createCacheSemaphore = new SemaphoreSlim(1, 1);

        public clsTransferConfig(string contextGuid, CacheBaseForm owner)
        {
            ContextGuid = contextGuid;
            Owner = owner;
        }

        /// <summary>The current (source) year.</summary>
        public string ContextGuid { get; private set; }

        public CacheBaseForm Owner { get; private set; }

        /// <summary>What the user chose to transfer; a step whose flag is off completes at once.</summary>
        public clsTransferEntitiesConfig EntitiesConfig { get; set; }

        /// <summary>Cheques of persons dated from here on are transferred.</summary>
        public DateTime? ChequeMDate { get; set; }

        public string NewYearConnectionString { get; set; }

        /// <summary>The context (cache key) of the new year.</summary>
        public string ContextGuidTransferMaliYear { get; set; }

        /// <summary>Completion, result and progress of every step.</summary>
        public clsTransferWaiter TransferWaiter { get; } = new clsTransferWaiter();

        /// <summary>
        /// True when a connection to the new year's database can be opened.
        /// </summary>
        private async Task<bool> CheckNewYearDataBaseAsync()
        {
            if (string.IsNullOrWhiteSpace(NewYearConnectionString))
                return false;
            try
            {
                using var cn = new SqlConnection(NewYearConnectionString);
                await cn.OpenAsync();
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// What the user chose for one kind of document in TransferDocumentConfig: whether it is
        /// transferred, and (when set) the one voucher status it is limited to.
        /// </summary>
        public class TransferDocumentConfigDetail
        {
            public bool TransferDocument { get; set; }
            public int? SanadStatusId { get; set; }
        }
    }

    /// <summary>
    /// One transfer step as the others and the panel (UcTransferMaliYear) see it: TaskStatus is
    /// completed by the step when it ends (true: without error), Result gathers its messages, and
    /// PercentageAction (set by the panel) receives its progress.
    /// </summary>
    public class clsTransferWaiterItem
    {
        public TaskCompletionSource<bool> TaskStatus { get; } = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        public ReturnedSaveFuncInfo Result { get; } = new ReturnedSaveFuncInfo();
        public Action<PercenteCompletedEventArgs> PercentageAction { get; set; } = _ => { };
    }

    /// <summary>
    /// The steps of one transfer run, and ReturnedResult, which gathers the messages of all.
    /// </summary>
    public class clsTransferWaiter
    {
        public ReturnedSaveFuncInfo ReturnedResult { get; } = new ReturnedSaveFuncInfo();

        // Product
        public clsTransferWaiterItem PrdGroup { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem PrdVahed { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ProductPriceLevel { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem TaxClass { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Tax { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Product { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Depot { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ProductAttribute { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem FileInfo { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ProductList { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Barcode { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Serial { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem DiscountCoupon { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem TolidFormula { get; } = new clsTransferWaiterItem();
        // Hesab
        public clsTransferWaiterItem HesabType { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem HesabGroup { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Kol { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Moein { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Tafsil { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem TafsilGroup { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem TafsilList { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem MoeinTafsliGroupRelation { get; } = new clsTransferWaiterItem();
        // Customer
        public clsTransferWaiterItem Customers { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem CusGroup { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem CusTitle { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem CustomerCard { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem VisitorArea { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem CustomerRole { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem User { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Cashier { get; } = new clsTransferWaiterItem();
        // Setting
        public clsTransferWaiterItem Decimal { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem BankSuggest { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ShortCut { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Desc { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Settings { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ReportGenerator { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem SanadStatusReport { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem Wage { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem IntroductionMethod { get; } = new clsTransferWaiterItem();
        // Cheque and instalments
        public clsTransferWaiterItem ChequeMMojod { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ChequeMVagozar { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ChequeMKharjShode { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ChequeMEntezami { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ChequeMEnteghali { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ChequeMPardakht { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ChequeShPardakhtani { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem ChequeShEntezami { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem DasteCheck { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem AghsatMGroup { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem AghsatM { get; } = new clsTransferWaiterItem();
        public clsTransferWaiterItem AghsatSh { get; } = new clsTransferWaiterItem();
    }
}
