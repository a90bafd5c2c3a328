/*
 * Opens the local SQLite store in two phases. First, a short-lived synchronous connection creates
 * a table for each row type found by reflection. Then one SQLiteAsyncConnection is opened, and
 * every repository property of the base AggregateSqlRepository is built over it. The table types
 * come from two sources in this assembly: the row type that each persistence repository names as
 * the last generic argument of its base, and the entity classes in EntityCache.Entities namespaces
 * that have a parameterless constructor and a PrimaryKey property. A table that fails to create is
 * logged and skipped, so construction carries on. Dispose releases the base first and then blocks
 * until the shared connection has closed.
 */
using EntityCache.Core;
using EntityCache.Persistence.Repository;
using EntityCache.Persistence.Repository.Accounting;
using EntityCache.Persistence.Repository.Accounting.Aghsat;
using EntityCache.Persistence.Repository.Accounting.Cheque;
using EntityCache.Persistence.Repository.Accounting.Cheque.Receptioncheque;
using EntityCache.Persistence.Repository.Accounting.Details;
using EntityCache.Persistence.Repository.Accounting.Note;
using EntityCache.Persistence.Repository.Attendance;
using EntityCache.Persistence.Repository.Crm;
using EntityCache.Persistence.Repository.Indexes;
using EntityCache.Persistence.Repository.Tickets;
using PacketParser.Entities;
using Serilog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Persistence
{
    /// <summary>
    /// The aggregate of the local SQLite store: it opens the database file, creates the tables of
    /// the rows the persistence repositories keep (CreateTable adds what is missing and leaves what
    /// is there), and fills the aggregate with one repository of this folder per business area,
    /// all over the one connection. The host builds its DatabaseManagers over AsyncConnection and
    /// hands both to ClsCache.GetCacheAsync.
    /// </summary>
    public class PersistenceAggregator : AggregateSqlRepository
    {
        /// <summary>
        /// The base constructor runs first with the context. Tables are created before
        /// AsyncConnection or any repository exists, so the shared connection opens on a file that
        /// already has its schema.
        /// </summary>
        public PersistenceAggregator(string databasePath, WebContextHolder context)
            : base(context)
        {
            // Schema work uses its own synchronous connection, which the using block closes before
            // AsyncConnection opens on the same path.
            using (var db = new SQLiteConnection(databasePath))
            {
                // TableTypes is fully built into a list before this loop starts, so the reflection
                // scan runs once per construction.
                foreach (var type in TableTypes())
                {
                    // Each type has its own try, so one failing table does not stop the tables
                    // after it from being created.
                    try
                    {
                        db.CreateTable(type);
                    }
                    catch (Exception ex)
                    {
                        // The exception is only logged and not rethrown, so the constructor still
                        // finishes while that type's table stays as it was.
                        Log.Error(ex, $"creating table {type.Name}");
                    }
                }
            }
            // This single connection is passed to every repository below. Dispose closes it for
            // all of them at once.
            AsyncConnection = new SQLiteAsyncConnection(databasePath);
            AghsatMGroupRepository = new AghsatM_GroupPersistanceRepository(AsyncConnection, context);
            AghsatMRepository = new AghsatMPersistanceRepository(AsyncConnection, context);
            AghsatShRepository = new AghsatShPersistanceRepository(AsyncConnection, context);
            CashiersLogRepository = new CashiersLogPersistenceRepository(AsyncConnection, context);
            CheckedSave = new CheckedSavePersistanceRepository(AsyncConnection, context);
            DecimalRepository = new DecimalPersistenceRepository(AsyncConnection, context);
            DecimalUpdatesRepository = new DecimalUpdatesPersistenceRepository(AsyncConnection, context);
            GardeshTafsil = new GardeshTafsilPersistanceRepository(AsyncConnection, context);
            IBackupLog = new BackupLogPersistenceRepository(AsyncConnection, context);
            IBackupSchedule = new BackupSchedulePersistenceRepository(AsyncConnection, context);
            IBackupSetting = new BackupSettingPersistenceRepository(AsyncConnection, context);
            IBackupTime = new BackupTimePersistenceRepository(AsyncConnection, context);
            IBankCheque = new BankChequePersistanceRepository(AsyncConnection, context);
            IBarcode = new BarcodePersistenceRepository(AsyncConnection, context);
            ICallingLine = new CallingLinePersistenceRepository(AsyncConnection, context);
            ICallingLog = new CallingLogPersistenceRepository(AsyncConnection, context);
            IChequeBook = new ChequeBookPersistanceRepository(AsyncConnection, context);
            IContact = new ContactUsPersistenceRepository(AsyncConnection, context);
            ICusCard = new CusCardPersistanceRepository(AsyncConnection, context);
            ICustomer = new CustomerPersistenceRepository(AsyncConnection, context);
            ICustomerAddress = new CustomerAddressPersistenceRepository(AsyncConnection, context);
            ICustomerCompact = new CustomerCompactPersistenceRepository(AsyncConnection, context);
            ICustomerGroup = new CustomerGroupPersistenceRepository(AsyncConnection, context);
            ICustomerTitle = new CustomerTitlePersistenceRepository(AsyncConnection, context);
            IDepEnteghal = new DepEnteghalPersistenceRepository(AsyncConnection, context);
            IDepot = new DepotPersistenceRepository(AsyncConnection, context);
            IDesc = new DescPersistenceRepository(AsyncConnection, context);
            IEn2FaRepositpry = new En2FaPersistenceRepository(AsyncConnection, context);
            // This is the only repository built without the context; it receives just the
            // connection.
            IExecuteQuery = new ExecuteQueryPersistenceRepository(AsyncConnection);
            IFareOrderCredit = new FareOrderCreditPersistanceRepository(AsyncConnection, context);
            IFileInfo = new FileInfoPersistenceRepository(AsyncConnection, context);
            IFileInfoReTryDownload = new FileInfoReTryDownloadPersistenceRepository(AsyncConnection, context);
            IFullTextWordRepository = new FullTextWordPersistenceRepository(AsyncConnection, context);
            IGps = new GpsPersistenceRepository(AsyncConnection, context);
            IHesabGroup = new HesabGroupPersistenceRepository(AsyncConnection, context);
            IHesabType = new HesabTypePersistenceRepository(AsyncConnection, context);
            IHyperLink = new HyperLinkPersistenceRepository(AsyncConnection, context);
            IKol = new KolPersistanceRepository(AsyncConnection, context);
            ILocalSetting = new LocalSettingPersistenceRepository(AsyncConnection, context);
            ILog = new LogPersistenceRepository(AsyncConnection, context);
            IMoein = new MoeinPersistanceRepository(AsyncConnection, context);
            IMoeinTafsilGroupRelations = new MoeinTafsilGroupRelationsPersistanceRepository(AsyncConnection, context);
            INaghzRepository = new NaghzPersistenceRepository(AsyncConnection, context);
            INews = new NewsPersistenceRepository(AsyncConnection, context);
            IOrderAbad = new OrderAbadPersistanceRepository(AsyncConnection, context);
            IPardakht = new PardakhtPersistenceRepository(AsyncConnection, context);
            IPardakhtCheckM = new PardakhtCheckMPersistanceRepository(AsyncConnection, context);
            IPardakhtCheckSh = new PardakhtCheckShPersistanceRepository(AsyncConnection, context);
            IPrdAnbarGardani = new PrdAnbarGardaniPersistenceRepository(AsyncConnection, context);
            IPrdAnbarRelation = new PrdAnbarRelationPersistenceRepository(AsyncConnection, context);
            IPrdSelectedList = new PrdSelectedListPersistanceRepository(AsyncConnection, context);
            IPrdSerial = new PrdSerialPersistanceRepository(AsyncConnection, context);
            IPrdTechnical = new PrdTechnicalPersistanceRepository(AsyncConnection, context);
            IProduct = new ProductPersistenceRepository(AsyncConnection, context);
            IProductCompact = new ProductCompactPersistenceRepository(AsyncConnection, context);
            IProductGroup = new ProductGroupPersistenceRepository(AsyncConnection, context);
            IProductVahed = new ProductVahedPersistenceRepository(AsyncConnection, context);
            IRasGiri = new RasGiriPersistanceRepository(AsyncConnection, context);
            IRasGiriDet = new RasGiriDetPersistanceRepository(AsyncConnection, context);
            IReceptionCheckRepository = new ReceptionCheckPersistenceRepository(AsyncConnection, context);
            IReceptionHavale = new ReceptionHavalePersistenceRepository(AsyncConnection, context);
            ISanaDPrint = new SanadPrintPersistanceRepository(AsyncConnection, context);
            ISanad = new SanadPersistanceRepository(AsyncConnection, context);
            ISandoghCheque = new SandoghChequePersistanceRepository(AsyncConnection, context);
            ISuggestedBank = new SuggestedBankPersistenceRepository(AsyncConnection, context);
            ITafsil = new TafsilPersistanceRepository(AsyncConnection, context);
            ITafsilGroup = new TafsilGroupPersistanceRepository(AsyncConnection, context);
            ITafsilNumberRepository = new TafsilNumbersPersistenceRepository(AsyncConnection, context);
            ITafsilSelectedList = new TafsilSelectedListPersistenceRepository(AsyncConnection, context);
            IUploadFile = new UploadFilePersistenceRepository(AsyncConnection, context);
            IUploadFilePart = new UploadFilePartPersistenceRepository(AsyncConnection, context);
            IUserAcc = new UserAccPersistenceRepository(AsyncConnection, context);
            IUserInformation = new UserInfoPersistenceRepository(AsyncConnection, context);
            IVamRepository = new VamPersistenceRepository(AsyncConnection, context);
            IVisit = new VisitPersistenceRepository(AsyncConnection, context);
            Ikardex = new KardexPersistenceRepository(AsyncConnection, context);
            LastPriceRepository = new LastPricePersistanceRepository(AsyncConnection, context);
            LotteryRepository = new LotteryPersistanceRepository(AsyncConnection, context);
            LotteryScoreRepository = new LotteryScorePersistanceRepository(AsyncConnection, context);
            MetaData = new MetaDataPersistenceRepository(AsyncConnection, context);
            NoteGroupRepository = new NoteGroupPerstenceRepository(AsyncConnection, context);
            NoteRepository = new NotePersistenceRepository(AsyncConnection, context);
            ProductAttributeRelationRepository = new ProductAttributeRelationPersistenceRepository(AsyncConnection, context);
            ProductAttributeRepository = new ProductAttributePersistanceRepository(AsyncConnection, context);
            PushNotification = new PushNotificationPersistenceRepository(AsyncConnection, context);
            ReportGenerator = new ReportGeneratorPersistanceRepository(AsyncConnection, context);
            ResidRepository = new ResidPersistenceRepository(AsyncConnection, context);
            ShortCut = new ShortCutPersistanceRepository(AsyncConnection, context);
            Taghvim = new TaghvimPersistenceRepository(AsyncConnection, context);
            Ticket = new TicketPersistenceRepository(AsyncConnection, context);
            TicketDet = new TicketDetPersistenceRepository(AsyncConnection, context);
            TicketPart = new TicketPartPersistenceRepository(AsyncConnection, context);
            Tolid = new TolidPersistenceRepository(AsyncConnection, context);
            TolidFormula = new TolidFormulaPersistenceRepository(AsyncConnection, context);
            VistorArea = new VisitorAreaPersistenceRepository(AsyncConnection, context);
            // The chained assignment stores one instance in both ICASHIER and ICashier, so
            // anything the repository holds is the same through either property.
            ICASHIER = ICashier = new CashierPersistenceRepository(AsyncConnection, context);
            // As with the cashier, IViewCheckMRepository and IViewCheckM point to one shared
            // instance. The next line does the same for the Sh views.
            IViewCheckMRepository = IViewCheckM = new ViewCheckMPersistenceRepository(AsyncConnection, context);
            IViewCheckShRepository = IViewCheckSh = new ViewCheckShPersistenceRepository(AsyncConnection, context);
            // These index repositories are all built over the same connection as the others, so
            // their tables live in the same database file.
            IIxProductAllFiels = new IxProductAllFielsPersistenceRepository(AsyncConnection, context);
            IIxProductNameFieldRepository = new IxProductNameFieldPersistenceRepository(AsyncConnection, context);
            IIxProductCodeFieldRepository = new IxProductCodeFieldPersistenceRepository(AsyncConnection, context);
            IIxProductDescFieldRepository = new IxProductDescFieldPersistenceRepository(AsyncConnection, context);
            IIxProductNameAndCodeFieldRepository = new IxProductNameAndCodeFieldPersistenceRepository(AsyncConnection, context);
            IIxProductT1FieldRepository = new IxProductT1FieldPersistenceRepository(AsyncConnection, context);
            IIxProductT2FieldRepository = new IxProductT2FieldPersistenceRepository(AsyncConnection, context);
            IIxProductT3FieldRepository = new IxProductT3FieldPersistenceRepository(AsyncConnection, context);
            IIxProductT4FieldRepository = new IxProductT4FieldPersistenceRepository(AsyncConnection, context);
            IIxProductT5FieldRepository = new IxProductT5FieldPersistenceRepository(AsyncConnection, context);
            IIxProductT6FieldRepository = new IxProductT6FieldPersistenceRepository(AsyncConnection, context);
            IIxProductT7FieldRepository = new IxProductT7FieldPersistenceRepository(AsyncConnection, context);
            IIxProductT8FieldRepository = new IxProductT8FieldPersistenceRepository(AsyncConnection, context);
        }

        /// <summary>
        /// This is get-only and is set once in the constructor, after the tables exist. If opening
        /// the synchronous connection throws, the constructor aborts before this is assigned.
        /// </summary>
        public SQLiteAsyncConnection AsyncConnection { get; }

        /// <summary>
        /// The base is disposed first, while the connection is still open, and only then is the
        /// connection closed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // Wait blocks the calling thread until the close finishes. A failure while closing
            // arrives wrapped in an AggregateException, as Task.Wait does.
            AsyncConnection.CloseAsync().Wait();
        }

        /// <summary>
        /// The row types of every persistence repository (the last type argument of its generic
        /// base) and every entity that carries a primary key.
        /// </summary>
        private static IEnumerable<Type> TableTypes()
        {
            // Only concrete classes of this assembly are kept. Abstract classes and open generic
            // definitions are left out, because they cannot be turned into tables, and an open
            // generic's arguments are only parameters.
            var types = typeof(PersistenceAggregator).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition).ToList();
            // Select is lazy and runs when the list at the end is built. Classes that are not
            // persistence repositories map to null here, and those nulls are dropped at the end.
            var rows = types.Select(RowType);
            // StartsWith also matches nested namespaces under EntityCache.Entities. A class
            // qualifies only with a public parameterless constructor and at least one property
            // marked with SQLite's PrimaryKeyAttribute.
            var keyed = types.Where(t => t.Namespace?.StartsWith("EntityCache.Entities") == true && t.GetConstructor(Type.EmptyTypes) != null
                && t.GetProperties().Any(p => p.IsDefined(typeof(PrimaryKeyAttribute), true)));
            // Repository row types come first, then keyed entities. Distinct removes a type found
            // both ways, so each table type is passed to CreateTable once. ToList makes the scan
            // run once.
            return rows.Concat(keyed).Where(t => t != null).Distinct().ToList();
        }

        /// <summary>
        /// Finds the row type of a repository class. For a class whose base is declared in
        /// EntityCache.Persistence as Base&lt;Foo, Bar&gt;, the walk stops there and returns Bar.
        /// </summary>
        private static Type RowType(Type repository)
        {
            // The walk starts at the direct base and climbs until object's null base. The first
            // matching ancestor wins, so a nearer generic base hides any farther one.
            for (var t = repository.BaseType; t != null; t = t.BaseType)
            {
                // Generic bases from other namespaces are skipped and the climb continues. The
                // namespace check also accepts sub-namespaces such as
                // EntityCache.Persistence.Repository.
                if (t.IsGenericType && t.Namespace?.StartsWith("EntityCache.Persistence") == true)
                    return t.GetGenericArguments().Last();
            }
            // This is reached for every class with no generic base in the persistence namespaces,
            // which makes it most classes of the assembly. The nulls are filtered out in
            // TableTypes.
            return null;
        }
    }
}
