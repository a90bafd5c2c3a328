/*
 * Builds the set of repository objects that an aggregate repository exposes, and connects each one
 * to the database context or connection string it works through. The constructor keeps a
 * connection string and passes the web context to the base class. SetAggregator then takes a list
 * of database managers and picks out the accounting, global, advertise, department and attendance
 * contexts by their Config value. It builds each repository on one of those contexts. The
 * connection string is the state the two steps share: only the raw-query repository uses it, so
 * construction has to come before SetAggregator, and any failure during the wiring is logged and
 * rethrown.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Accounting.Aghsat;
using JallaLio.Persistence.Repositories.Accounting.Cheque;
using JallaLio.Persistence.Repositories.Accounting.Crm;
using JallaLio.Persistence.Repositories.Accounting.TafsilNumberRepo;
using JallaLio.Persistence.Repositories.Accounting.Tolid;
using JallaLio.Persistence.Repositories.Accounting.TozieLists;
using JallaLio.Persistence.Repositories.Advertise;
using JallaLio.Persistence.Repositories.Department;
using JallaLio.Persistence.Repositories.Global;
using JallaLio.Persistence.Repositories.Indexes;
using JallaLio.Persistence.Repositories.NoteRepo;
using JallaLio.Persistence.Repositories.Report;
using JallaLio.Persistence.Repositories.Tickets;
using JallaLio.Persistence.Repository;
using JallaLio.Persistence.Repository.Accounting;
using JallaLio.Persistence.Repository.Accounting.Aghsat;
using JallaLio.Persistence.Repository.Accounting.Cheque;
using EntityCache;
using EntityCache.Cache.Repository.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Crm;
using EntityCache.Core.Repository.Accounting.Khazane.Pardakht;
using EntityCache.Core.Repository.Accounting.Khazane.Reception;
using EntityCache.Core.Repository.Accounting.Note;
using EntityCache.Core.Repository.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.TozieList;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.TTMS;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Core.Repository.Department;
using EntityCache.Core.Repository.Global;
using EntityCache.Core.Repository.Indexes;
using EntityCache.Core.Repository.Report;
using EntityCache.Core.Repository.Tickets;
using JallaLio.Persistence.Repositories.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Bill;
using EntityCache.Core.Repository.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using EntityCache.Core.Repository.Accounting.Factor;
using EntityCache.Core.Repository.Accounting.Gift;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Selection;
using EntityCache.Core.Repository.Accounting.Selection.ProductGroup;
using EntityCache.Core.Repository.Customer;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Gift;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Reception;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroup;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.TTMS;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Customer;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Global;

namespace JallaLio.Persistence.Aggregator
{
    /// <summary>
    /// The repository members assigned in SetAggregator are not declared in this class, so they
    /// come from the AggregateSqlRepository base chain. This class adds only the connection string
    /// and the wiring step.
    /// </summary>
    public class BaseAggregator : AggregateSqlRepository
    {
        /// <summary>
        /// The private setter means only this class can replace the value. SetAggregator reads it
        /// when it builds the raw-query repository, so that repository gets whatever value the
        /// property holds at that moment.
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// No repository is created here; they are all built later in SetAggregator. The web
        /// context goes directly to the base constructor.
        /// </summary>
        public BaseAggregator(string connectionString, WebContextHolder context) : base(context)
        {
            // Stored before anything else so that SetAggregator can pass it to the raw-query
            // repository; no check is made, so a null argument is stored as given.
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Virtual, so a subclass can change or extend the wiring. Every assignment below runs
        /// unconditionally, so a second call replaces each repository with a new instance built
        /// from that call's list. If a step throws, the members assigned before it keep their new
        /// instances, while later members keep whatever they held before the call.
        /// </summary>
        public virtual void SetAggregator(List<IDatabaseManager> DbContexts)
        {
            #region initialize Contexts

            // All of the wiring sits in one try block, so an exception from the context lookup or
            // from any repository constructor is logged once in the catch below and then passed on
            // to the caller.
            try
            {
                // SingleOrDefault returns null when no manager has this Config and throws
                // InvalidOperationException when two or more do; a null DbContexts list makes it
                // throw ArgumentNullException. The explicit cast lets null through but throws
                // InvalidCastException for a non-null manager that is not a ContextHolder. For
                // example, a list holding two accounting managers fails here, before any
                // repository has been assigned.
                var AccountingContext = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.accounting);
                var GlobalContext = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.global);
                // When the list has no advertise manager, this is null, and every repository below
                // that takes AdvertiseContext is given null; what happens next depends on those
                // constructors.
                var AdvertiseContext = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.advertise);
                // Despite the missing Context suffix, this holds the department context, which is
                // used only for LkInfo further down.
                var Department = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.department);
                // Used by a single repository, IAttPersonLeave, which is the last assignment in
                // the method.
                var AttendanceContext = (ContextHolder)DbContexts.SingleOrDefault(p => p.Config == EnCacheConfig.attendance);

                #endregion

                #region Global

                // The region headings do not decide the context. Within this Global region, the
                // barcode, customer, depot, GPS, product, suggested-bank, tafsil-number and visit
                // repositories take AccountingContext. The contact, description, file, hyperlink,
                // local-setting, log, news, user-info, upload and backup repositories take
                // GlobalContext. Check the argument on each line before moving one.
                IBarcode = new BarcodePersistenceRepository(AccountingContext);
                IContact = new ContactUsPersistenceRepository(GlobalContext);
                ICustomerAddress = new CustomerAddressPersistenceRepository(AccountingContext);
                ICustomerCompact =
                    new CustomerCompactPersistenceRepositoryBase(AccountingContext);
                ICustomerGroup = new CustomerGroupPersistenceRepository(AccountingContext);
                ICustomer =
                    new CustomerPersistenceRepository(AccountingContext);
                ICustomerTitle = new CustomerTitlePersistenceRepository(AccountingContext);
                IDepot = new DepotPersistenceRepository(AccountingContext);
                IDesc = new DescPersistenceRepository(GlobalContext);
                // This is the only repository in the method built from the connection string
                // rather than a context holder, so it does not depend on which managers the list
                // contains; it relies on the constructor having set ConnectionString.
                IExecuteQuery = new ExecuteQueryPersistenceRepository(ConnectionString);

                IFileInfo =
                    new BaseFileInfoPersistenceRepository(GlobalContext);
                IFileInfoReTryDownload = new FileInfoReTryDownloadPersistenceRepository(GlobalContext);
                IGps = new GpsPersistenceRepository(AccountingContext);
                IHyperLink = new HyperLinkPersistenceRepository(GlobalContext);
                ILocalSetting =
                    new LocalSettingPersistenceRepository(GlobalContext);
                ILog = new LogPersistenceRepository(GlobalContext);
                INews = new NewsPersistenceRepository(GlobalContext);
                IPrdAnbarRelation =
                    new PrdAnbarRelationPersistenceRepository(AccountingContext);
                IProductCompact =
                    new ProductCompactPersistenceRepository(AccountingContext);
                IProductGroup = new ProductGroupPersistenceRepository(AccountingContext);
                IProduct =
                    new ProductPersistenceRepository(AccountingContext);
                IProductVahed = new ProductVahedPersistenceRepository(AccountingContext);
                ISuggestedBank =
                    new SuggestedBankPersistenceRepository(AccountingContext);
                ITafsilNumberRepository =
                    new TafsilNumberPersistenceRepositoryV6(AccountingContext);
                IUserInformation = new UserInfoPersistenceRepository(GlobalContext);
                IVisit = new VisitPersistenceRepository(AccountingContext);
                IUploadFile = new UploadFilePersistenceRepository(GlobalContext);
                IUploadFilePart = new UploadFilePartPersistenceRepository(GlobalContext);
                IBackupTime = new BackupTimePersistenceRepository(GlobalContext);
                IBackupSetting = new BackupSettingPersistenceRepository(GlobalContext);
                IBackupSchedule = new BackupSchedulePersistenceRepository(GlobalContext);
                IBackupLog = new BackupLogPersistenceRepository(GlobalContext);

                #endregion

                #region Ticket

                // All three ticket repositories share GlobalContext.
                ITicket = new TicketPersistenceRepository(GlobalContext);
                ITicketDet = new TicketDetPersistenceRepository(GlobalContext);
                ITicketPart = new TicketPartPersistenceRepository(GlobalContext);

                #endregion

                #region Indexes

                // Every index repository in this region, including the full-text word repository
                // at the end, is built on AccountingContext, the same context the product
                // repositories above use.
                IIxProductAllFiels =
                    new IxProductAllFielsPersistenceRepository(AccountingContext);

                IIxProductNameFieldRepository =
                    new IxProductNameFieldPersistenceRepository(AccountingContext);

                IIxProductCodeFieldRepository =
                    new IxProductCodeFieldPersistenceRepository(AccountingContext);

                IIxProductDescFieldRepository =
                    new IxProductDescFieldPersistenceRepository(AccountingContext);

                IIxProductNameAndCodeFieldRepository =
                    new IxProductNameAndCodeFieldPersistenceRepository(AccountingContext);

                IIxProductT1FieldRepository =
                    new IxProductT1FieldPersistenceRepository(AccountingContext);

                IIxProductT2FieldRepository =
                    new IxProductT2FieldPersistenceRepository(AccountingContext);

                IIxProductT3FieldRepository =
                    new IxProductT3FieldPersistenceRepository(AccountingContext);

                IIxProductT4FieldRepository =
                    new IxProductT4FieldPersistenceRepository(AccountingContext);

                IIxProductT5FieldRepository =
                    new IxProductT5FieldPersistenceRepository(AccountingContext);

                IIxProductT6FieldRepository =
                    new IxProductT6FieldPersistenceRepository(AccountingContext);

                IIxProductT7FieldRepository =
                    new IxProductT7FieldPersistenceRepository(AccountingContext);

                IIxProductT8FieldRepository =
                    new IxProductT8FieldPersistenceRepository(AccountingContext);

                IFullTextWordRepository =
                    new FullTextWordPersistenceRepository(AccountingContext);

                #endregion

                #region Report

                // Both report repositories use AccountingContext.
                CustomerReports = new CustomerReportsPersistenceRepository(AccountingContext);
                Reports = new ReportPersistenceRepository(AccountingContext);

                #endregion

                #region Accounting

                // Every repository in this Accounting region uses AccountingContext, so a list
                // without an accounting manager gives all of them null.
                IUserAcc = new UserAccPersistenceRepository(AccountingContext);
                ITafsilGroup = new TafsilGroupPersistanceRepository(AccountingContext);
                IPrdTechnical = new PrdTechnicalPersistanceRepository(AccountingContext);
                IPrdSerial = new PrdSerialPersistanceRepository(AccountingContext);
                IPrdSerialDetail = new PrdSerialDetailPersistenceRepository(AccountingContext);
                IPrdAnbarGardani = new PrdAnbarGardaniPersistenceRepository(AccountingContext);
                IHesabGroup = new HesabGroupPersistenceRepository(AccountingContext);
                IDepEnteghal = new DepEnteghalPersistenceRepository(AccountingContext);
                IKol = new KolPersistanceRepository(AccountingContext);
                IMoein = new MoeinPersistanceRepository(AccountingContext);
                Ikardex = new KardexPersistenceRepository(AccountingContext);
                IMoeinTafsilGroupRelations = new MoeinTafsilGroupRelationsPersistanceRepository(AccountingContext);
                ICASHIER = new CashierPersistanceRepository(AccountingContext);
                IFareOrderCredit = new FareOrderCreditPersistanceRepository(AccountingContext);
                ISanaDPrint = new SanadPrintPersistanceRepository(AccountingContext);
                ChequeMOperation = new ChequeMOperationPersistenceRepository(AccountingContext);
                ChequeShOperation = new ChequeShOperationPersistenceRepository(AccountingContext);
                ICusCard = new CusCardPersistanceRepository(AccountingContext);
                IChequeBook = new ChequeBookPersistanceRepository(AccountingContext);
                IRasGiri = new RasGiriPersistanceRepository(AccountingContext);
                IRasGiriDet = new RasGiriDetPersistanceRepository(AccountingContext);
                ITafsilSelectedList = new TafsilSelectedListPersistenceRepository(AccountingContext);
                IPrdSelectedList = new PrdSelectedListPersistenceRepository(AccountingContext);
                CashiersLogRepository = new CashiersLogPersistenceRepository(AccountingContext);
                AghsatMRepository = new AghsatMPersistanceRepositoryBase(AccountingContext);
                AghsatShRepository = new AghsatShPersistanceRepositoryBase(AccountingContext);
                AghsatMGroupRepository = new AghsatM_GroupPersistanceRepository(AccountingContext);
                IVamRepository = new VamPersistenceRepository(AccountingContext);

                #endregion

                #region Advertise

                // This region mixes contexts. The advertise log, visitor, sim card, owner, city,
                // state, black-list, region, site-city and token repositories use
                // AdvertiseContext.
                IAdvertiseLog = new AdvertiseLogPersistanceRepository(AdvertiseContext);
                IVisitor = new VisitorPersistanceRepository(AdvertiseContext);
                ISimCard = new SimCardPersistanceRepository(AdvertiseContext);
                IOwner = new OwnerPersistanceRepository(AdvertiseContext);
                ICity = new CityPersistanceRepository(AdvertiseContext);
                IState = new StatePersistanceRepository(AdvertiseContext);
                IVisitorCity = new VisitorCityPersistanceRepository(AdvertiseContext);
                IVisitorAdv = new VisitorAdvPersistanceRepository(AdvertiseContext);
                ITitleBlackList = new TitleBlackListPersistanceRepository(AdvertiseContext);
                IContentBlackList = new ContentBlackListPersistanceRepository(AdvertiseContext);
                // These five, from DecimalRepository to NoteGroupRepository, take
                // AccountingContext even though they sit under the Advertise heading.
                DecimalRepository = new DecimalPersistenceRepository(AccountingContext);
                DecimalUpdatesRepository = new DecimalUpdatesPersistenceRepository(AccountingContext);
                ResidRepository = new ResidPersistenceRepository(AccountingContext);
                NoteRepository = new NotePersistenceRepository(AccountingContext);
                NoteGroupRepository = new NoteGroupPerstenceRepository(AccountingContext);
                IRegion = new RegionPersistenceRepository(AdvertiseContext);
                IDivarCityRepository = new DivarCityPersistenceRepository(AdvertiseContext);
                ISheypoorCityRepository = new SheypoorCityPersistenceRepository(AdvertiseContext);
                IAdvTokensRepository = new AdvTokensPersistenceRepository(AdvertiseContext);

                #endregion

                #region CrmAndTelephone

                // Another mixed region. The calling, resid-status, lottery, shortcut, last-price,
                // tafsil, product-attribute and account-type repositories use AccountingContext.
                // The advertise category, group, department, chat-number, advertise and
                // category-group repositories use AdvertiseContext. En2Fa, Naghz, CheckedSave and
                // ReportGeneratorDet use GlobalContext.
                ICallingLog = new CallingLogPersistenceRepository(AccountingContext);
                ICallingLine = new CallingLinePersistenceRepository(AccountingContext);
                IAdvCategoryRepository = new AdvCategoryPersistenceRepository(AdvertiseContext);
                IAdvGroupRepository = new AdvGroupPersistenceRepository(AdvertiseContext);
                IEn2FaRepositpry = new En2FaPersistenceRepository(GlobalContext);
                IResidStatusRepository = new ResidStatusPersistenceRepository(AccountingContext);
                INaghzRepository = new NaghzPersistenceRepository(GlobalContext);
                LotteryRepository = new LotteryPersistenceRepository(AccountingContext);
                LotteryScoreRepository = new LotteryScorePersistenceRepository(AccountingContext);
                CheckedSave = new CheckedSavePersistenceRepository(GlobalContext);
                ShortCut = new ShortCutPersistenceRepository(AccountingContext);
                // Must stay above the ReportGenerator assignment, which reads this member back and
                // passes it to the report generator repository.
                ReportGeneratorDet = new ReportGeneratorDetPersistenceRepository(GlobalContext);

                IAdvDepartment = new AdvDepartmentPersistenceRepository(AdvertiseContext);
                IDepartmentCategory = new DepartmentCategoryPersistenceRepository(AdvertiseContext);
                ChatNumberRepository = new ChatNumberPersistenceRepository(AdvertiseContext);
                AdvertiseRepository = new AdvertisePersistenceRepository(AdvertiseContext);
                CategoryGroupRepository = new CategoryGroupPersistenceRepository(AdvertiseContext);
                LastPriceRepository = new LastPricePersistenceRepository(AccountingContext);
                ITafsil = new TafsilPersistenceRepository(AccountingContext);
                ProductAttributeRepository =
                    new ProductAttributePersistenceRepository(AccountingContext);
                ProductAttributeRelationRepository =
                    new ProductAttributeRelationPersistenceRepository(AccountingContext);
                IHesabType = new HesabTypePersistenceRepository(AccountingContext);

                #endregion

             
                #region Taghvim

                Taghvim = new TaghvimPersistenceRepository(GlobalContext);

                #endregion

                #region NORSAFENGlobal

                // All five repositories in this region use GlobalContext. The next region repeats
                // the same heading, but its single repository uses AccountingContext.
                PushNotification = new PushNotificationPersistenceRepository(GlobalContext);
                MetaData = new MetaDataPersistenceRepository(GlobalContext);
                Menu = new MenuPersistenceRepository(GlobalContext);
                MenuItem = new MenuItemPersistenceRepository(GlobalContext);
                Card = new CardPersistenceRepository(GlobalContext);

                #endregion

                #region NORSAFENGlobal

                TableRelationShip = new TableRelatioShipPersistenceRepository(AccountingContext);

                #endregion

                #region driver

                // Built on AccountingContext, like most non-global repositories here.
                VistorArea  = new VistorAreaPersistenceRepository(AccountingContext);


                #endregion

                #region AccountingJalsaNoEntity

                // Reads back ReportGeneratorDet, which was assigned earlier in this method, and
                // converts it with as. If the member returns a
                // ReportGeneratorDetPersistenceRepository, the generator receives that object;
                // otherwise it receives null, with no exception. Moving this line above the
                // assignment would pass along whatever the member held before, which on a first
                // call is not the instance built here.
                ReportGenerator = new ReportGeneratorPersistenceRepository(GlobalContext, ReportGeneratorDet as ReportGeneratorDetPersistenceRepository);

                #endregion

                #region LK_Info

                // The only use of the department context. If the list has no department manager,
                // LkInfo is built with null.
                LkInfo = new LkInfoPersistenceRepository(Department);

                #endregion

                #region accounting

                // TozieList, TozieListDetail and ViewSanadDetail all take AccountingContext.
                TozieList = new TozieListPersistenceRepository(AccountingContext);
                TozieListDetail = new TozieListDetailsPersistenceRepository(AccountingContext);
                ViewSanadDetail = new ViewSanadDetailPersistenceRepository(AccountingContext);

                #endregion

                #region AccountingGlobal

                // Mixed again: StimulQuery, SaveTemp, IntroductionMethod, Wage and Post use
                // GlobalContext, IAttPersonLeave uses AttendanceContext, and the rest use
                // AccountingContext.
                StimulQuery = new StimulQueryPersistenceRepository(GlobalContext);
                TolidSummary = new TolidSummaryPersistenceRepository(AccountingContext);
                TolidSummaryDetail = new TolidSummaryDetailPersistenceRepository(AccountingContext);
                SaveTemp = new SaveTempPersistenceRepository(GlobalContext);
                ProductGroupSelected = new PrdGroupSelectedListPersistenceRepository(AccountingContext);
                TTMS = new TTMSPersistenceRepository(AccountingContext);
                // Written with its full namespace, so this line takes the class from
                // SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting no matter
                // which namespaces the using directives import.
                SanadStatusReport =
                new SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.SanadStatusReportPersistenceRepository(AccountingContext);
                IntroductionMethod = new IntroductionMethodPersistenceRepository(GlobalContext);
                ViewSanadDetailCover = new ViewSanadDetailCoverPersistenceRepository(AccountingContext);
                Wage = new WagePersistenceRepository(GlobalContext);
                SanadArchives = new SanadArchivesPersistenceRepository(AccountingContext);
                ReceptionChequeEntezami = new ReceptionChequeEntezamiPersistenceRepository(AccountingContext);
                PardakhtChequeEntezami = new PardakhtChequeEntezamiPersistenceRepository(AccountingContext);
                Account = new AccountPersistenceRepository(AccountingContext);
                AccountLog = new AccountLogPersistenceRepository(AccountingContext);
                Hall = new HallPersistenceRepository(AccountingContext);
                Placement = new PlacementPersistenceRepository(AccountingContext);
                PlacementFacilities = new PlacementFacilitiesRelationPersistenceRepository(AccountingContext);
                Facilities = new FacilitiesPersistenceRepository(AccountingContext);
                Receipt = new ReceiptPersistenceRepository(AccountingContext);
                SanadStatusLog = new SanadStatusLogPersistenceRepository(AccountingContext);
                ProductPrices = new ProductPricesPersistenceRepository(AccountingContext);
                CustomerRole = new CustomerRolePersistenceRepository(AccountingContext);
                ProductPriceUpdate = new ProductPriceUpdatePersistenceRepository(AccountingContext);
                CouponDiscount = new CouponDiscountPersistenceRepository(AccountingContext);
                Gift = new GiftPersistanceRepository(AccountingContext);
                Post = new PostPersistenceRepository(GlobalContext);
                PrdGroupRelationRepository = new ProductGroupRelationPersistenceRepository(AccountingContext);
                // As the final assignment, this is skipped on any call where an earlier line
                // throws, so its member keeps its previous value in that case.
                IAttPersonLeave = new AttPersonLeavePersistanceRepository(AttendanceContext);
                #endregion
            }
            catch (Exception dr)
            {
                // The static Serilog Log is called with an empty message template, so the entry
                // carries only the exception and its stack trace.
                Log.Error(dr, "");
                // A bare throw rethrows the same exception object with its original stack trace.
                // The caller therefore sees the InvalidOperationException, InvalidCastException,
                // ArgumentNullException or constructor exception that actually occurred, after it
                // has been logged.
                throw;
            }
        }
    }
}
