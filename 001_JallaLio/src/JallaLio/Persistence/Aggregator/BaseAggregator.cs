/*
 * Builds the application's data-access layer. It takes a list of database managers, picks out five
 * contexts by their configuration tag, and constructs the repositories exposed on the inherited
 * AggregateSqlRepository surface against the matching context. The constructor only stores the
 * connection string and hands the web context to the base class, so SetAggregator must run before
 * any repository property is used. Most repositories use the accounting context. Files, backups,
 * tickets, menus and similar data use the Global one, and advertising, attendance and department
 * data each have their own. A few repositories are built from ones already assigned, which fixes
 * part of the assignment order.
 */
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Accounting.Cheque;
using JallaLio.Persistence.Repositories.Accounting.Crm;
using JallaLio.Persistence.Repositories.Accounting.Installments;
using JallaLio.Persistence.Repositories.Accounting.Sanad;
using JallaLio.Persistence.Repositories.Accounting.TafsilNumberRepo;
using JallaLio.Persistence.Repositories.Accounting.Tolid;
using JallaLio.Persistence.Repositories.Accounting.TozieLists;
using JallaLio.Persistence.Repositories.Advertise;
using JallaLio.Persistence.Repositories.Attendance;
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
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Crm;
using EntityCache.Core.Repository.Accounting.Note;
using EntityCache.Core.Repository.Accounting.Selection;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.TozieList;
using EntityCache.Core.Repository.Accounting.TTMS;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Core.Repository.AI;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Core.Repository.Department;
using EntityCache.Core.Repository.Global;
using EntityCache.Core.Repository.Global.Tasks;
using EntityCache.Core.Repository.Indexes;
using EntityCache.Core.Repository.Report;
using EntityCache.Core.Repository.Tickets;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Coding;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Crm;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DepotReceipts;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Gift;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Reception;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Order;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Products;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroup;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Tax;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.TTMS;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Customer;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Global;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Payamak;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.AI;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Global.tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JallaLio.Persistence.Aggregator;

/// <summary>
/// The repository members that SetAggregator fills all come from AggregateSqlRepository. The only
/// state this class adds is the raw connection string.
/// </summary>
public class BaseAggregator : AggregateSqlRepository
{
    /// <summary>
    /// The private setter means only the constructor fixes this value. Within this class it is read
    /// only when building ExecuteQueryPersistenceRepository, the one repository created from a
    /// connection string rather than a context holder.
    /// </summary>
    public string ConnectionString { get; private set; }

    /// <summary>
    /// The web context goes straight to the base constructor and the connection string is kept for
    /// later. No repository is created here, so an instance is not usable for data access until
    /// SetAggregator has been called.
    /// </summary>
    public BaseAggregator(string connectionString, WebContextHolder context)
        : base(context)
    {
        ConnectionString = connectionString;
    }

    /// <summary>
    /// This is virtual, so a derived aggregator can replace or extend the wiring. Each call builds
    /// fresh repository instances and overwrites the inherited members, so calling it twice
    /// discards the first set. The list should hold at most one manager per configuration tag, and
    /// every element must be non-null because its Config is read during each lookup.
    /// </summary>
    public virtual void SetAggregator(List<IDatabaseManager> DbContexts)
    {
        // Any exception below is logged and rethrown. Nothing is rolled back: members assigned
        // before the failing line keep their new instances, and those after it keep whatever they
        // held before the call.
        try
        {
            // If no manager has the tag, SingleOrDefault returns null, and the cast of null
            // succeeds. A missing context is therefore not detected here; it reaches the
            // repositories built from it as null. If two managers share a tag, SingleOrDefault
            // throws, and if a manager is not a ContextHolder, the cast throws. A null list also
            // throws. All of these land in the catch below.
            var AccContext = (ContextHolder)DbContexts.SingleOrDefault((IDatabaseManager p) => p.Config == EnCacheConfig.Accounting);
            // The context tagged Global is held in a variable named CrmContext. It backs
            // descriptions, file info and uploads, local settings, user info, backups, tickets,
            // menus, posts, tasks and the SMS outbox, among others.
            var CrmContext = (ContextHolder)DbContexts.SingleOrDefault((IDatabaseManager p) => p.Config == EnCacheConfig.Global);
            // The advertising repositories all take the context registered under the Advertise
            // config. The PhoneBook repository further down does not use this one; it takes the
            // accounting context.
            var AdvSqlServerConnection = (ContextHolder)DbContexts.SingleOrDefault((IDatabaseManager p) => p.Config == EnCacheConfig.Advertise);
            // The Attendance context is used only by the leave, department and person repositories
            // and the biometric and device group at the end of the method.
            var HrmSqlServerConnection = (ContextHolder)DbContexts.SingleOrDefault((IDatabaseManager p) => p.Config == EnCacheConfig.Attendance);
            // The Department context backs a single repository, LkInfo, assigned further down.
            var LootoContext = (ContextHolder)DbContexts.SingleOrDefault((IDatabaseManager p) => p.Config == EnCacheConfig.Department);
            // This is assigned first because CustomerReports, built later, receives
            // base.TableRelationShip. If this line moved below that one, CustomerReports would get
            // whatever the member held before, not this new instance.
            base.TableRelationShip = new TableRelatioShipPersistenceRepository(AccContext);
            // The namespace prefix resolves relative to the file's namespace and pins this to the
            // barcode repository under JallaLio.Persistence.Repositories.Accounting among the many
            // imported repository namespaces.
            base.IBarcode = new Repositories.Accounting.BarcodePersistenceRepository(AccContext);
            base.ICustomerAddress = new CustomerAddressPersistenceRepository(AccContext);
            base.ICustomerCompact = new CustomerCompactPersistenceRepositoryBase(AccContext);
            base.ICustomerGroup = new CustomerGroupPersistenceRepository(AccContext);
            base.ICustomer = new CustomerPersistenceRepository(AccContext);
            base.ICustomerTitle = new CustomerTitlePersistenceRepository(AccContext);
            base.IDepot = new DepotPersistenceRepository(AccContext);
            base.IDesc = new DescPersistenceRepository(CrmContext);
            // Unlike its neighbours, this repository is built from the stored connection string,
            // not from a context holder. Its target therefore follows whatever string the
            // constructor received, independent of the managers passed in.
            base.IExecuteQuery = new ExecuteQueryPersistenceRepository(ConnectionString);
            base.IFileInfo = new FileInfoPersistenceRepository(CrmContext);
            base.IFileInfoReTryDownload = new FileInfoReTryDownloadPersistenceRepository(CrmContext);
            base.IGps = new GpsPersistenceRepository(AccContext);
            base.ILocalSetting = new LocalSettingPersistenceRepository(CrmContext);
            base.IPrdAnbarRelation = new PrdAnbarRelationPersistenceRepository(AccContext);
            base.IProductCompact = new ProductCompactPersistenceRepository(AccContext);
            base.IProductGroup = new ProductGroupPersistenceRepository(AccContext);
            base.IProduct = new ProductPersistenceRepository(AccContext);
            base.IProductVahed = new ProductVahedPersistenceRepository(AccContext);
            base.ISuggestedBank = new SuggestedBankPersistenceRepository(AccContext);
            base.ITafsilNumberRepository = new TafsilNumberPersistenceRepositoryV6(AccContext);
            base.IUserInformation = new UserInfoPersistenceRepository(CrmContext);
            base.IVisit = new VisitPersistenceRepository(AccContext);
            base.IUploadFile = new UploadFilePersistenceRepository(CrmContext);
            base.IUploadFilePart = new UploadFilePartPersistenceRepository(CrmContext);
            base.IBackupTime = new BackupTimePersistenceRepository(CrmContext);
            base.IBackupSetting = new BackupSettingPersistenceRepository(CrmContext);
            base.IBackupSchedule = new BackupSchedulePersistenceRepository(CrmContext);
            base.IBackupLog = new BackupLogPersistenceRepository(CrmContext);
            // Ticket and TicketDet are written without base., like a few others below. They still
            // assign inherited members, because this class declares no such names, so they resolve
            // to the same members the base.-qualified lines set.
            Ticket = new Repositories.TicketPersistenceRepository(CrmContext);
            TicketDet = new Repositories.TicketDetPersistenceRepository(CrmContext);
            base.TicketPart = new TicketPartPersistenceRepository(CrmContext);
            // The IxProduct repositories and the FullTextWord repository after them are all built
            // over the accounting context.
            base.IIxProductAllFiels = new IxProductAllFielsPersistenceRepository(AccContext);
            base.IIxProductNameFieldRepository = new IxProductNameFieldPersistenceRepository(AccContext);
            base.IIxProductCodeFieldRepository = new IxProductCodeFieldPersistenceRepository(AccContext);
            base.IIxProductDescFieldRepository = new IxProductDescFieldPersistenceRepository(AccContext);
            base.IIxProductNameAndCodeFieldRepository = new IxProductNameAndCodeFieldPersistenceRepository(AccContext);
            base.IIxProductT1FieldRepository = new IxProductT1FieldPersistenceRepository(AccContext);
            base.IIxProductT2FieldRepository = new IxProductT2FieldPersistenceRepository(AccContext);
            base.IIxProductT3FieldRepository = new IxProductT3FieldPersistenceRepository(AccContext);
            base.IIxProductT4FieldRepository = new IxProductT4FieldPersistenceRepository(AccContext);
            base.IIxProductT5FieldRepository = new IxProductT5FieldPersistenceRepository(AccContext);
            base.IIxProductT6FieldRepository = new IxProductT6FieldPersistenceRepository(AccContext);
            base.IIxProductT7FieldRepository = new IxProductT7FieldPersistenceRepository(AccContext);
            base.IIxProductT8FieldRepository = new IxProductT8FieldPersistenceRepository(AccContext);
            base.IFullTextWordRepository = new FullTextWordPersistenceRepository(AccContext);
            // This takes the accounting context together with the table relationship repository
            // assigned at the top of the method, so both share that one instance.
            base.CustomerReports = new CustomerReportsPersistenceRepository(AccContext, base.TableRelationShip);
            // Reports is the only repository here constructed with two contexts, the accounting
            // one and the Global one.
            base.Reports = new ReportPersistenceRepository(AccContext, CrmContext);
            base.IUserAcc = new UserAccPersistenceRepository(AccContext);
            base.ITafsilGroup = new TafsilGroupPersistanceRepository(AccContext);
            base.IPrdTechnical = new PrdTechnicalPersistanceRepository(AccContext);
            base.IPrdSerial = new PrdSerialPersistanceRepository(AccContext);
            base.IPrdSerialDetail = new PrdSerialDetailPersistenceRepository(AccContext);
            base.IHesabGroup = new HesabGroupPersistenceRepository(AccContext);
            base.IDepEnteghal = new DepEnteghalPersistenceRepository(AccContext);
            base.IKol = new KolPersistanceRepository(AccContext);
            base.IMoein = new MoeinPersistanceRepository(AccContext);
            base.Ikardex = new KardexPersistenceRepository(AccContext);
            base.IMoeinTafsilGroupRelations = new MoeinTafsilGroupRelationsPersistanceRepository(AccContext);
            base.ICASHIER = new CashierPersistanceRepository(AccContext);
            base.IFareOrderCredit = new FareOrderCreditPersistanceRepository(AccContext);
            base.ISanaDPrint = new SanadPrintPersistanceRepository(AccContext);
            base.ChequeMOperation = new ChequeMOperationPersistenceRepository(AccContext);
            base.ChequeShOperation = new ChequeShOperationPersistenceRepository(AccContext);
            base.ICusCard = new CusCardPersistanceRepository(AccContext);
            base.IChequeBook = new ChequeBookPersistanceRepository(AccContext);
            base.IRasGiri = new RasGiriPersistanceRepository(AccContext);
            base.IRasGiriDet = new RasGiriDetPersistanceRepository(AccContext);
            base.ITafsilSelectedList = new TafsilSelectedListPersistenceRepository(AccContext);
            base.IPrdSelectedList = new PrdSelectedListPersistenceRepository(AccContext);
            base.CashiersLogRepository = new CashiersLogPersistenceRepository(AccContext);
            base.AghsatMRepository = new AghsatMPersistanceRepository(AccContext);
            base.AghsatShRepository = new Repositories.Accounting.Installments.AghsatShPersistanceRepository(AccContext);
            base.AghsatMGroupRepository = new AghsatM_GroupPersistanceRepository(AccContext);
            base.IVamRepository = new VamPersistenceRepository(AccContext);
            base.IAdvertiseLog = new AdvertiseLogPersistanceRepository(AdvSqlServerConnection);
            base.IVisitor = new VisitorPersistanceRepository(AdvSqlServerConnection);
            base.ISimCard = new SimCardPersistanceRepository(AdvSqlServerConnection);
            base.IOwner = new OwnerPersistanceRepository(AdvSqlServerConnection);
            base.ICity = new CityPersistanceRepository(AdvSqlServerConnection);
            base.IState = new StatePersistanceRepository(AdvSqlServerConnection);
            base.IVisitorCity = new VisitorCityPersistanceRepository(AdvSqlServerConnection);
            base.IVisitorAdv = new VisitorAdvPersistanceRepository(AdvSqlServerConnection);
            base.ITitleBlackList = new TitleBlackListPersistanceRepository(AdvSqlServerConnection);
            base.IContentBlackList = new ContentBlackListPersistanceRepository(AdvSqlServerConnection);
            base.DecimalRepository = new DecimalPersistenceRepository(AccContext);
            base.DecimalUpdatesRepository = new DecimalUpdatesPersistenceRepository(AccContext);
            base.ResidRepository = new ResidPersistenceRepository(AccContext);
            base.NoteRepository = new NotePersistenceRepository(AccContext);
            base.NoteGroupRepository = new NoteGroupPerstenceRepository(AccContext);
            // The region, city and token repositories in this stretch use the Advertise context.
            // The calling-log and call-center repositories right after them use the accounting
            // context.
            base.IRegion = new RegionPersistenceRepository(AdvSqlServerConnection);
            base.IDivarCityRepository = new DivarCityPersistenceRepository(AdvSqlServerConnection);
            base.ISheypoorCityRepository = new SheypoorCityPersistenceRepository(AdvSqlServerConnection);
            base.IAdvTokensRepository = new AdvTokensPersistenceRepository(AdvSqlServerConnection);
            base.ICallingLog = new CallingLogPersistenceRepository(AccContext);
            base.ICallingLogDetail = new CallingLogDetailPersistenceRepository(AccContext);
            base.ICallingLine = new CallingLinePersistenceRepository(AccContext);
            base.CallCenterQueuLog = new CallCenterQueueLogPersistenceRepository(AccContext);
            base.IAdvCategoryRepository = new AdvCategoryPersistenceRepository(AdvSqlServerConnection);
            base.IAdvGroupRepository = new AdvGroupPersistenceRepository(AdvSqlServerConnection);
            base.IEn2FaRepositpry = new En2FaPersistenceRepository(CrmContext);
            base.IResidStatusRepository = new ResidStatusPersistenceRepository(AccContext);
            base.INaghzRepository = new NaghzPersistenceRepository(CrmContext);
            base.LotteryRepository = new LotteryPersistenceRepository(AccContext);
            base.LotteryScoreRepository = new LotteryScorePersistenceRepository(AccContext);
            base.CheckedSave = new CheckedSavePersistenceRepository(CrmContext);
            base.ShortCut = new ShortCutPersistenceRepository(AccContext);
            // This must be assigned before ReportGenerator below, which is built from this same
            // instance.
            base.ReportGeneratorDet = new ReportGeneratorDetPersistenceRepository(CrmContext);
            base.IAdvDepartment = new AdvDepartmentPersistenceRepository(AdvSqlServerConnection);
            base.IDepartmentCategory = new DepartmentCategoryPersistenceRepository(AdvSqlServerConnection);
            base.ChatNumberRepository = new ChatNumberPersistenceRepository(AdvSqlServerConnection);
            base.AdvertiseRepository = new AdvertisePersistenceRepository(AdvSqlServerConnection);
            base.CategoryGroupRepository = new CategoryGroupPersistenceRepository(AdvSqlServerConnection);
            base.LastPriceRepository = new LastPricePersistenceRepository(AccContext);
            base.ITafsil = new TafsilPersistenceRepository(AccContext);
            base.ProductAttributeRepository = new ProductAttributePersistenceRepository(AccContext);
            base.ProductAttributeRelationRepository = new ProductAttributeRelationPersistenceRepository(AccContext);
            base.IHesabType = new HesabTypePersistenceRepository(AccContext);
            base.Calender = new CalendarPersistenceRepository(CrmContext);
            base.Post = new PostPersistenceRepository(CrmContext);
            base.PushNotification = new PushNotificationPersistenceRepository(CrmContext);
            base.MetaData = new MetaDataPersistenceRepository(CrmContext);
            base.Menu = new MenuPersistenceRepository(CrmContext);
            base.MenuItem = new MenuItemPersistenceRepository(CrmContext);
            base.Card = new CardPersistenceRepository(CrmContext);
            base.VistorArea = new VistorAreaPersistenceRepository(AccContext);
            // The cast to the concrete ReportGeneratorDetPersistenceRepository succeeds because
            // ReportGeneratorDet was just set to that type. If that assignment changed type or
            // moved after this line, the cast would throw or pick up the member's previous value.
            base.ReportGenerator = new ReportGeneratorPersistenceRepository(CrmContext, (ReportGeneratorDetPersistenceRepository)ReportGeneratorDet);
            base.LkInfo = new LkInfoPersistenceRepository(LootoContext);
            base.TozieListDetail = new TozieListDetailsPersistenceRepository(AccContext);
            base.ViewSanadDetail = new ViewSanadDetailPersistenceRepository(AccContext);
            base.StimulQuery = new StimulQueryPersistenceRepository(AccContext);
            base.TempBarcode = new TempBarcodePrintPersistenceRepository(AccContext);
            base.TolidSummary = new TolidSummaryPersistenceRepository(AccContext);
            base.TolidSummaryDetail = new TolidSummaryDetailPersistenceRepository(AccContext);
            base.SaveTemp = new SaveTempPersistenceRepository(CrmContext);
            base.ProductGroupSelected = new PrdGroupSelectedListPersistenceRepository(AccContext);
            base.TTMS = new TTMSPersistenceRepository(AccContext);
            SanadStatusReport = new SanadStatusReportPersistenceRepository(AccContext);
            SanadStatusReportUpdates = new SanadStatusReportUpdatesPersistenceRepository(AccContext);
            base.IntroductionMethod = new IntroductionMethodPersistenceRepository(CrmContext);
            base.EntityDeliveryStatus = new EntityDeliveryStatusPersistenceRepository(CrmContext);
            base.ViewSanadDetailCover = new ViewSanadDetailCoverPersistenceRepository(AccContext);
            base.Wage = new WagePersistenceRepository(CrmContext);
            base.SanadArchives = new SanadArchivesPersistenceRepository(AccContext);
            base.ReceptionChequeEntezami = new ReceptionChequeEntezamiPersistenceRepository(AccContext);
            base.PardakhtChequeEntezami = new PardakhtChequeEntezamiPersistenceRepository(AccContext);
            base.Account = new AccountPersistenceRepository(AccContext);
            base.AccountLog = new AccountLogPersistenceRepository(AccContext);
            base.Hall = new HallPersistenceRepository(AccContext);
            base.Placement = new PlacementPersistenceRepository(AccContext);
            base.PlacementFacilities = new PlacementFacilitiesRelationPersistenceRepository(AccContext);
            base.Facilities = new FacilitiesPersistenceRepository(AccContext);
            base.Receipt = new ReceiptPersistenceRepository(AccContext);
            base.SanadStatusLog = new SanadStatusLogPersistenceRepository(AccContext);
            base.ProductPrices = new ProductPricesPersistenceRepository(AccContext);
            base.CustomerRole = new CustomerRolePersistenceRepository(AccContext);
            base.ProductPriceUpdate = new ProductPriceUpdatePersistenceRepository(AccContext);
            TaxOrderLog = new TaxOrderLogPersistenceRepository(AccContext);
            OrderDetailCouponCalculation = new OrderDetailCouponCalculationPersistenceRepository(AccContext);
            base.Tax = new TaxPersistenceRepository(AccContext);
            base.CouponDiscount = new CouponDiscountPersistenceRepository(AccContext);
            base.CouponDiscountUsages = new CouponDiscountUsagesPersistenceRepository(AccContext);
            base.Gift = new GiftPersistanceRepository(AccContext);
            base.PrdGroupRelationRepository = new ProductGroupRelationPersistenceRepository(AccContext);
            base.IAttPersonLeave = new AttPersonLeavePersistanceRepository(HrmSqlServerConnection);
            base.AttDepartment = new AttDepartmentPersistenceRepository(HrmSqlServerConnection);
            base.AttPerson = new AttPersonPersistenceRepository(HrmSqlServerConnection);
            base.DepotReceipt = new DepotReceiptPersistenceRepository(AccContext);
            base.ITasks = new TaskPersistenceRepository(CrmContext);
            // The full namespace selects the SarNakh repository from
            // JallaLio.Persistence.Repositories.
            base.ISarNakh = new JallaLio.Persistence.Repositories.SarNakhPersistenceRepository(CrmContext);
            base.PhoneBook = new PhoneBookPersistenceRepository(AccContext);
            base.OpenInvoice = new OpenInvoicePersistanceRepository(AccContext);
            base.PlacementOrderRelation = new PlacementOrderRelationPersistanceRepository(AccContext);
            base.Reservation = new ReservationPersistanceRepository(AccContext);
            base.ShippingMark = new ShippingMarkPersistenceRepository(AccContext);
            ProductPriceLevel = new ProductPriceLevelPersistenceRepository(AccContext);
            ProductPriceRelation = new ProductPriceRelationPersistenceRepository(AccContext);
            Evaluation = new EvaluationPersistenceRepository(AccContext);
            base.CustomerGroupRelation = new CustomerGroupRelationPersistenceRepository(AccContext);
            base.SmsOutBox = new SmsOutBoxPersistenceRepository(CrmContext);
            base.AIPrompt = new AIPromptPersistenceRepository(AccContext);
            // The biometric, device and person-group repositories share the Attendance context
            // with the leave and person repositories above. A missing Attendance manager hands all
            // of them the same null context.
            base.BioMetricData = new BiometricPersistenceRepository(HrmSqlServerConnection);
            base.BioWriteDevice = new BioWriteDevicePersistenceRepository(HrmSqlServerConnection);
            base.BioWriteDeviceLog = new BioWriteDeviceLogPersistenceRepository(HrmSqlServerConnection);
            base.BioDeviceRelation = new BioDeviceRelationationPersistenceRepository(HrmSqlServerConnection);
            base.DeviceInfo = new DeviceInfoPersistenceRepository(HrmSqlServerConnection);
            base.PersonGroup = new PersonGroupPersistenceRepository(HrmSqlServerConnection);
        }
        catch (Exception e)
        {
            // The exception is recorded through the shared WebErrorLog instance before it leaves
            // the method.
            WebErrorLog.Instance.StartLog(e);
            // A bare throw keeps the original stack trace, so the caller still sees the failure
            // and where it occurred. The aggregator may be left partly wired, with only the
            // members assigned before the failing line replaced.
            throw;
        }

    }
}
