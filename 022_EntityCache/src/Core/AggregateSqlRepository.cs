/*
 * Holds one company's repositories as independent settable properties, alongside the web context,
 * the database managers, a caching time, an initialization flag and an Upload object. The
 * constructor stores only the context, so each repository property reads null until a host assigns
 * it. Of the properties declared here, only ReferencedDeleted has an initializer. Virtual
 * properties let a subclass supply its own storage. Teardown runs through Dispose: it finds
 * disposable properties by reflection, then disposes the database managers, then clears
 * Initialized, and any later call returns at once.
 */
using EntityCache.Uploader;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Core
{
    /// <summary>
    /// All the repositories of one company, one property per business area. A host fills it with
    /// its persistence repositories (see BaseAggregator); AggregatorManager.Initialize hands it the
    /// database managers and ClsCache keeps it as CacheRepository. Dispose releases every
    /// repository and database manager it holds.
    /// </summary>
    public partial class AggregateSqlRepository : IDisposable
    {
        /// <summary>
        /// Keeps the context and nothing else, and makes no null check, so a null context is stored
        /// as given. Repositories must be assigned before they are read. Initialized stays false
        /// until code with protected internal access sets it.
        /// </summary>
        public AggregateSqlRepository(WebContextHolder context)
        {
            Context = context;
        }

        /// <summary>
        /// Subclasses may replace the context after construction; outside code can only read it.
        /// </summary>
        public WebContextHolder Context { get; protected set; }
        /// <summary>
        /// Only this assembly and subclasses can set it. Dispose leaves it out of its reflective
        /// pass and instead disposes each element itself, tolerating a null sequence or a null
        /// element.
        /// </summary>
        public IEnumerable<IDatabaseManager> DatabaseManager { get; protected internal set; }
        /// <summary>
        /// Shares the assembly-or-subclass setter limit of DatabaseManager and Initialized.
        /// </summary>
        public int CachingTimeSeconds { get; protected internal set; }
        /// <summary>
        /// Dispose sets this back to false at its end, so a disposed instance does not report
        /// itself initialized.
        /// </summary>
        public bool Initialized { get; protected internal set; }
        /// <summary>
        /// Turns true on the first Dispose call and is never reset. Dispose sets it before
        /// releasing anything, so a Dispose call reached again during that release returns
        /// immediately.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose leaves this out by name, so whoever assigns an Upload keeps the job of releasing
        /// it.
        /// </summary>
        public Upload Upload { get; set; }

        /// <summary>
        /// Like the other repository properties, this has a public setter and no initializer, so
        /// reading it before a host assigns it yields null.
        /// </summary>
        public global::EntityCache.Core.Repository.IExecuteQueryRepository IExecuteQuery { get; set; }
        /// <summary>
        /// These thirteen index repositories all share the IIxRepository type, so assigning an
        /// instance to the wrong one compiles without complaint; only the property name tells which
        /// index each holds. If one instance backs several of them and IIxRepository is disposable,
        /// Dispose reaches that instance once per property.
        /// </summary>
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductAllFiels { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductNameFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductCodeFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductDescFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductNameAndCodeFieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT1FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT2FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT3FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT4FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT5FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT6FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT7FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.Indexes.IIxRepository IIxProductT8FieldRepository { get; set; }
        public global::EntityCache.Core.Repository.ILocalSettingRepository ILocalSetting { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IHesabTypeRepository IHesabType { get; set; }
        public global::EntityCache.Core.Repository.IVisitRepository IVisit { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IAttPersonLeaveRepository IAttPersonLeave { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Selection.ProductGroup.IPrdGroupSelectedListRepository ProductGroupSelected { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque.ISandoghChequeRepository ISandoghCheque { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.Receptioncheque.IBankChequeRepository IBankCheque { get; set; }
        public global::EntityCache.Core.Repository.IRasGiriRepository IRasGiri { get; set; }
        public global::EntityCache.Core.Repository.IBackupTimeRepository IBackupTime { get; set; }
        public global::EntityCache.Core.Repository.IBackupScheduleRepository IBackupSchedule { get; set; }
        public global::EntityCache.Core.Repository.IBackupSettingRepository IBackupSetting { get; set; }
        public global::EntityCache.Core.Repository.Advertise.ICategoryGroupRepository CategoryGroupRepository { get; set; }
        public global::EntityCache.Core.Repository.Global.IMenuRepository Menu { get; set; }
        public global::EntityCache.Core.Repository.Global.ICardRepository Card { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ITableRelationShipRepository TableRelationShip { get; set; }
        /// <summary>The persistence aggregators fill IGardeshTafil; this reads it when nothing set this one.</summary>
        public global::EntityCache.Core.Repository.IGardeshTafsilRepository GardeshTafsil { get => gardeshTafsil ?? IGardeshTafil; set => gardeshTafsil = value; }
        /// <summary>
        /// Backing field for GardeshTafsil's own value. While it is null the getter hands out
        /// IGardeshTafil instead, and assigning null restores that fallback. Example: with
        /// IGardeshTafil = A and this field null, GardeshTafsil returns A; after GardeshTafsil = B
        /// it returns B even if IGardeshTafil later changes. With the field null and a disposable
        /// interface type, Dispose reaches A twice, once through each property.
        /// </summary>
        private global::EntityCache.Core.Repository.IGardeshTafsilRepository gardeshTafsil;
        public global::EntityCache.Core.Repository.ICustomerGroupRepository ICustomerGroup { get; set; }
        public global::EntityCache.Core.Repository.ICustomerRepository ICustomer { get; set; }
        public global::EntityCache.Core.Repository.ICustomerTitleRepository ICustomerTitle { get; set; }
        public global::EntityCache.Core.Repository.IDepotRepository IDepot { get; set; }
        public global::EntityCache.Core.Repository.IFileInfoRepository IFileInfo { get; set; }
        /// <summary>
        /// ICashier and ICASHIER have the same type but separate storage. Setting one leaves the
        /// other null, so code must read the name its host fills.
        /// </summary>
        public global::EntityCache.Core.Repository.Accounting.ICashierRepository ICashier { get; set; }
        public global::EntityCache.Core.Repository.ICustomerAddressRepository ICustomerAddress { get; set; }
        public global::EntityCache.Core.Repository.IGpsRepository IGps { get; set; }
        public global::EntityCache.Core.Repository.IProductCompactRepository IProductCompact { get; set; }
        public global::EntityCache.Core.Repository.IProductGroupRepository IProductGroup { get; set; }
        public global::EntityCache.Core.Repository.IProductRepository IProduct { get; set; }
        public global::EntityCache.Core.Repository.IProductVahedRepository IProductVahed { get; set; }
        public global::EntityCache.Core.Repository.ISuggestedBankRepository ISuggestedBank { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ITafsilNumberRepository ITafsilNumberRepository { get; set; }
        public global::EntityCache.Core.Repository.IUploadFileRepository IUploadFile { get; set; }
        public global::EntityCache.Core.Repository.IUploadFilePartRepository IUploadFilePart { get; set; }
        public global::EntityCache.Core.Repository.IFullTextWordRepository IFullTextWordRepository { get; set; }
        public global::EntityCache.Core.Repository.Report.ICustomerReportsRepository CustomerReports { get; set; }
        public global::EntityCache.Core.Repository.Report.IReportRepository Reports { get; set; }
        /// <summary>
        /// Typed by an interface from the EntityCache.Cache.Repository namespace rather than
        /// Core.Repository; the default instance of ReferencedDeleted also comes from that
        /// namespace.
        /// </summary>
        public global::EntityCache.Cache.Repository.Accounting.IUserAccRepository IUserAcc { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ITafsilGroupRepository ITafsilGroup { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IPrdTechnicalRepository IPrdTechnical { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IPrdSerialRepository IPrdSerial { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IDepEnteghalRepository IDepEnteghal { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IMoeinRepository IMoein { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IKardexRepository Ikardex { get; set; }
        /// <summary>
        /// Independent of ICashier despite the matching type; see ICashier.
        /// </summary>
        public global::EntityCache.Core.Repository.Accounting.ICashierRepository ICASHIER { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.IChequeShOperationRepository ChequeShOperation { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.ICheScanBarcodeRepository CheScanBarcode { get; set; }
        public global::EntityCache.Core.Repository.ICusCardRepository ICusCard { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.IChequeBookRepository IChequeBook { get; set; }
        public global::EntityCache.Core.Repository.IRasGiriDetRepository IRasGiriDet { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ITafsilSelectedListRepository ITafsilSelectedList { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IPrdSelectedListRepository IPrdSelectedList { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ICashiersLogRepository CashiersLogRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Aghsat.IAghsatMRepository AghsatMRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Aghsat.IAghsatShRepository AghsatShRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IVamRepository IVamRepository { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IAdvertiseLogRepository IAdvertiseLog { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IVisitorRepository IVisitor { get; set; }
        public global::EntityCache.Core.Repository.Advertise.ISimCardRepository ISimCard { get; set; }
        public global::EntityCache.Core.Repository.Advertise.ICityRepository ICity { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IStateRepository IState { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IVisitorCityRepository IVisitorCity { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IVisitorAdvRepository IVisitorAdv { get; set; }
        public global::EntityCache.Core.Repository.Advertise.ITitleBlackListRepository ITitleBlackList { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IContentBlackListRepository IContentBlackList { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IDecimalRepository DecimalRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IDecimalUpdatesRepository DecimalUpdatesRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IResidRepository ResidRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Note.INoteRepository NoteRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Note.INoteGroupRepository NoteGroupRepository { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IRegionRepository IRegion { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IDivarCityRepository IDivarCityRepository { get; set; }
        public global::EntityCache.Core.Repository.Advertise.ISheypoorCityRepository ISheypoorCityRepository { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IAdvTokensRepository IAdvTokensRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Crm.ICallingLogRepository ICallingLog { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Crm.ICallingLineRepository ICallingLine { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Crm.ICallCenterQueueLogRepository CallCenterQueuLog { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IAdvCategoryRepository IAdvCategoryRepository { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IAdvGroupRepository IAdvGroupRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IEn2FaRepositpry IEn2FaRepositpry { get; set; }
        public global::EntityCache.Core.Repository.Accounting.INaghzRepository INaghzRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ILotteryRepository LotteryRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ILotteryScoreRepository LotteryScoreRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ICheckedSaveRepository CheckedSave { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IShortCutRepository ShortCut { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IAdvDepartmentRepository IAdvDepartment { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IDepartmentCategoryRepository IDepartmentCategory { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IChatNumberRepository ChatNumberRepository { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IAdvertiseRepository AdvertiseRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ITafsilRepository ITafsil { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Hotel.IHallRepository Hall { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Bill.IFacilitiesRepository Facilities { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Gift.IGiftRepository Gift { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IFareOrderCredit IFareOrderCredit { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Aghsat.IAghsatM_GroupRepository AghsatMGroupRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Sanad.ISanadArchivesRepository SanadArchives { get; set; }
        public global::EntityCache.Core.Repository.Global.ISmsOutBoxRepository SmsOutBox { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ISanadStatusReportUpdatesRepository SanadStatusReportUpdates { get; set; }
        public global::EntityCache.Core.Repository.Global.IPostRepository Post { get; set; }
        public global::EntityCache.Core.Repository.Global.IPushNotificationRepository PushNotification { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IMetaDataRepository MetaData { get; set; }
        public global::EntityCache.Core.Repository.IVistorAreaRepository VistorArea { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IReportGeneratorRepository ReportGenerator { get; set; }
        public global::EntityCache.Core.Repository.Department.ILkInfoRepository LkInfo { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IViewSanadDetailRepository ViewSanadDetail { get; set; }
        public global::EntityCache.Core.Repository.Global.IStimulQueryRepository StimulQuery { get; set; }
        public global::EntityCache.Core.Repository.Global.ITempBarcodePrintRepository TempBarcode { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Tolid.ITolidSummaryRepository TolidSummary { get; set; }
        public global::EntityCache.Core.Repository.Global.ISaveTempRepository SaveTemp { get; set; }
        public global::EntityCache.Core.Repository.Accounting.TTMS.ITTMSRepository TTMS { get; set; }
        public global::EntityCache.Core.Repository.Global.IIntroductionMethodRepository IntroductionMethod { get; set; }
        public global::EntityCache.Core.Repository.Global.IEntityDeliveryStatusRepository EntityDeliveryStatus { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Sanad.IViewSanadDetailCoverRepository ViewSanadDetailCover { get; set; }
        public global::EntityCache.Core.Repository.Global.IWageRepository Wage { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Khazane.Reception.IReceptionChequeEntezamiRepository ReceptionChequeEntezami { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Khazane.Pardakht.IPardakhtChequeEntezamiRepository PardakhtChequeEntezami { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Bill.IPlacementRepository Placement { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Hotel.IPlacementFacilitiesRelationRepository PlacementFacilities { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IProductPriceUpdateRepository ProductPriceUpdate { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Order.IOrderDetailCouponCalculationRepository OrderDetailCouponCalculation { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Selection.IProductGroupRelationRepository PrdGroupRelationRepository { get; set; }
        public global::EntityCache.Core.Repository.Global.Tasks.ITaskRepository ITasks { get; set; }
        public global::EntityCache.Core.Repository.Accounting.PhoneBook.IPhoneBookRepository PhoneBook { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Reservation.IReservationRepository Reservation { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ShippingMark.IShippingMarkRepository ShippingMark { get; set; }
        public global::EntityCache.Core.Repository.IProductPriceRelationRepository ProductPriceRelation { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IEvaluationRepository Evaluation { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IBiometricRepository BioMetricData { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IBioWriteDeviceLogRepository BioWriteDeviceLog { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IBioDeviceRelationRepository BioDeviceRelation { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IBioDataRepository BioData { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IBioDeviceRelRepository BioDeviceRel { get; set; }
        public global::EntityCache.Core.Repository.Accounting.DepotReceipt.IDepotReceiptRepository DepotReceipt { get; set; }
        public global::EntityCache.Core.Repository.ILogRepository ILog { get; set; }
        public global::EntityCache.Core.Repository.INewsRepository INews { get; set; }
        /// <summary>
        /// Virtual, like several properties below. A subclass override replaces both accessors, so
        /// reads and writes through an AggregateSqlRepository reference reach the override's
        /// storage.
        /// </summary>
        public virtual global::EntityCache.Core.Repository.IOrderRepository IOrder { get; set; }
        /// <summary>
        /// Its interface comes from the global Core.Repository namespace, not
        /// EntityCache.Core.Repository; IPardakhtCheckM below does the same.
        /// </summary>
        public virtual global::Core.Repository.IPardakhtCheckShRepository IPardakhtCheckSh { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IPrdAnbarGardaniRepository IPrdAnbarGardani { get; set; }
        public virtual global::EntityCache.Core.Repository.Accounting.Details.IReceptionCheckRepository IReceptionCheckRepository { get; set; }
        public global::EntityCache.Core.Repository.Global.Tasks.ISarNakhRepository ISarNakh { get; set; }
        public global::EntityCache.Core.Repository.Department.ILkInfoOfflineRepository LkInfoOffline { get; set; }
        public global::EntityCache.Core.Repository.IProductPriceLevelRepository ProductPriceLevel { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Hotel.IReceptRepository Recept { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Hotel.IRoomRepository Room { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Hotel.IRoomFacilitiesRepository RoomFacilities { get; set; }
        public global::EntityCache.Core.Repository.ITaghvimRepository Taghvim { get; set; }
        public global::EntityCache.Core.Repository.Global.Ticket.ITicketTargetRepository TicketTarget { get; set; }
        /// <summary>
        /// Tolid and TolidFormula are virtual while TolidSummary is not, so overriding the former
        /// leaves the summary slot a plain auto-property.
        /// </summary>
        public virtual global::EntityCache.Core.Repository.Accounting.Tolid.ITolidRepository Tolid { get; set; }
        public global::EntityCache.Core.Repository.Accounting.TozieList.ITozieListRepository TozieList { get; set; }
        public global::EntityCache.Core.Repository.IBarcodeRepository IBarcode { get; set; }
        public global::EntityCache.Core.Repository.ICustomerCompactRepository ICustomerCompact { get; set; }
        public global::EntityCache.Core.Repository.IPrdAnbarRelationRepository IPrdAnbarRelation { get; set; }
        public global::EntityCache.Core.Repository.IUserInformationRepository IUserInformation { get; set; }
        public virtual global::EntityCache.Core.Repository.ITicketRepository Ticket { get; set; }
        public virtual global::EntityCache.Core.Repository.Tickets.ITicketDetRepository TicketDet { get; set; }
        /// <summary>
        /// TicketPart is not virtual, so a subclass can override Ticket and TicketDet but can only
        /// assign this one.
        /// </summary>
        public global::EntityCache.Core.Repository.Tickets.ITicketPartRepository TicketPart { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IHesabGroupRepository IHesabGroup { get; set; }
        public global::EntityCache.Core.Repository.Advertise.IOwnerRepository IOwner { get; set; }
        public global::EntityCache.Core.Repository.IProductAttributeRepository ProductAttributeRepository { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ISanadStatusReportRepository SanadStatusReport { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Coding.IAccountRepository Account { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Hotel.IReceiptRepository Receipt { get; set; }
        public global::EntityCache.Core.Repository.Customer.ICustomerRoleRepository CustomerRole { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Order.ITaxOrderLogRepository TaxOrderLog { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Order.OpenInvoices.IOpenInvoiceRepository OpenInvoice { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Order.OpenInvoices.IPlacementOrderRelationRepository PlacementOrderRelation { get; set; }
        public global::EntityCache.Core.Repository.AI.IAIPromptRepository AIPrompt { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IBioWriteDeviceRepository BioWriteDevice { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IPersonGroupRepository PersonGroup { get; set; }
        /// <summary>
        /// This property and the four after it are virtual, so a subclass may route them through
        /// its own storage; IViewCheckM, which follows them, is not.
        /// </summary>
        public virtual global::EntityCache.Core.Repository.IPardakhtRepository IPardakht { get; set; }
        public virtual global::Core.Repository.IPardakhtCheckMRepository IPardakhtCheckM { get; set; }
        public virtual global::EntityCache.Core.Repository.IReceptionRepository IReception { get; set; }
        public virtual global::EntityCache.Core.Repository.Accounting.Details.IReceptionHavaleRepository IReceptionHavale { get; set; }
        public virtual global::EntityCache.Core.Repository.ISanadRepository ISanad { get; set; }
        /// <summary>
        /// IViewCheckM and IViewCheckMRepository share a type but not storage, and only the second
        /// is virtual. A subclass overriding the second leaves this one untouched, so each reader
        /// gets only what was put under its own name.
        /// </summary>
        public global::EntityCache.Core.Repository.IViewCheckMRepository IViewCheckM { get; set; }
        public virtual global::EntityCache.Core.Repository.IViewCheckMRepository IViewCheckMRepository { get; set; }
        /// <summary>
        /// The same split holds for IViewCheckSh and the virtual IViewCheckShRepository.
        /// </summary>
        public global::EntityCache.Core.Repository.IViewCheckShRepository IViewCheckSh { get; set; }
        public virtual global::EntityCache.Core.Repository.IViewCheckShRepository IViewCheckShRepository { get; set; }
        public virtual global::EntityCache.Core.Repository.Accounting.Tolid.ITolidFormulaRepository TolidFormula { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Cheque.IChequeMOperationRepository ChequeMOperation { get; set; }
        public global::EntityCache.Core.Repository.IDescRepository IDesc { get; set; }
        public global::EntityCache.Core.Repository.IFileInfoReTryDownloadRepository IFileInfoReTryDownload { get; set; }
        public global::EntityCache.Core.Repository.IBackupLogRepository IBackupLog { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IKolRepository IKol { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IMoeinTafsilGroupRelationsRepository IMoeinTafsilGroupRelations { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ISanadPrint ISanaDPrint { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Crm.ICallingLogDetailRepository ICallingLogDetail { get; set; }
        public global::EntityCache.Core.Repository.Accounting.ILastPriceRepository LastPriceRepository { get; set; }
        public global::EntityCache.Core.Repository.IProductAttributeRelationRepository ProductAttributeRelationRepository { get; set; }
        public global::EntityCache.Core.Repository.ICalendarRepository Calender { get; set; }
        public global::EntityCache.Core.Repository.Accounting.IProductDecimalRelationRepository ProductPrices { get; set; }
        public global::EntityCache.Core.Repository.Accounting.Tax.ITaxRepository Tax { get; set; }
        public global::EntityCache.Core.Repository.Accounting.DiscountCoupon.ICouponDiscountRepository CouponDiscount { get; set; }
        public global::EntityCache.Core.Repository.Accounting.DiscountCoupon.ICouponDiscountUsagesRepository CouponDiscountUsages { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IAttDepartmentRepository AttDepartment { get; set; }
        public global::EntityCache.Core.Repository.Attendance.IAttPersonRepository AttPerson { get; set; }
        /// <summary>
        /// DeviceInfo and IDeviceInfo are separate slots of one type. If both hold one instance and
        /// the type is disposable, Dispose visits that instance twice.
        /// </summary>
        public global::EntityCache.Core.Repository.IDeviceInfoRepository DeviceInfo { get; set; }
        public global::EntityCache.Core.Repository.IContactUsRepository IContact { get; set; }
        /// <summary>
        /// Independent of DeviceInfo above; see there.
        /// </summary>
        public global::EntityCache.Core.Repository.IDeviceInfoRepository IDeviceInfo { get; set; }
        public global::EntityCache.Core.Repository.IHyperLinkRepository IHyperLink { get; set; }
        public virtual global::EntityCache.Core.Repository.IOrderAbadRepository IOrderAbad { get; set; }
        /// <summary>
        /// Unlike the properties around it, this one is filled at construction, so it is non-null
        /// even on an aggregate that no host has populated. The public setter can still replace it
        /// or set it to null. If IReferencedDeletedRepository derives from IDisposable, Dispose
        /// releases the default instance as well.
        /// </summary>
        public global::EntityCache.Core.Repository.IReferencedDeletedRepository ReferencedDeleted { get; set; } = new global::EntityCache.Cache.Repository.ReferencedDeletedCacheRepository();

        /// <summary>
        /// Virtual so a subclass can release its own resources too. Because the reflective pass
        /// uses GetType(), public properties a subclass declares are covered whenever this base
        /// method runs. Non-public properties are not visited.
        /// </summary>
        public virtual void Dispose()
        {
            // A second call returns here, so repositories and database managers are released only
            // on the first call.
            if (IsDisposed)
                return;
            // Set before any release, so a repository whose Dispose calls back into this method
            // sees the flag and returns instead of recursing.
            IsDisposed = true;
            // Walks the runtime type's public properties and keeps those that are readable, are
            // not indexers and have a declared type that is or derives from IDisposable.
            // DatabaseManager and Upload are excluded by name. Only PropertyType is tested, so a
            // property whose interface does not derive from IDisposable is skipped even when the
            // object in it implements IDisposable.
            foreach (var p in GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0
                && p.Name != nameof(DatabaseManager) && p.Name != nameof(Upload) && typeof(IDisposable).IsAssignableFrom(p.PropertyType)))
            {
                // Each release is isolated. An exception from one repository is logged with that
                // property's name and the loop moves on, so one failing Dispose does not stop the
                // others. A property that was never assigned reads null, and the null-conditional
                // call skips it.
                try
                {
                    (p.GetValue(this) as IDisposable)?.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"disposing {p.Name}");
                }
            }
            // Runs after the repositories, so a repository that still uses a manager during its
            // own Dispose finds it not yet disposed. A null DatabaseManager counts as empty, a
            // null element is passed over, and a failure on one manager is logged without stopping
            // the rest.
            foreach (var db in DatabaseManager ?? Enumerable.Empty<IDatabaseManager>())
            {
                try { db?.Dispose(); } catch (Exception ex) { Log.Error(ex, ""); }
            }
            // Cleared last, so Initialized reads false once disposal has finished. IsDisposed
            // stays true, so later Dispose calls do nothing.
            Initialized = false;
        }
    }
}
