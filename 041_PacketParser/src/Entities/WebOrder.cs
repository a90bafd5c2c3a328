/*
 * Holds one order or invoice together with its line items (ListKala), payment (Pardakht) and
 * reception, and moves orders and their answers over the packet channel as packets of type
 * PishFactor. The static Generate methods turn orders, read options or save answers into packets
 * tagged with an OrderActions code. On the receiving side, DataReceived switches on that code and
 * raises the matching async event, so handlers must be subscribed before packets arrive. Totals
 * such as SumKala, Sum and TotalSum are recomputed from ListKala and the header amounts on every
 * read. Dispose drops handlers and child data, after which DataReceived refuses to run.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using static PacketParser.PersianNameAttribute;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    [Serializable]
    public partial class WebOrder : Serializable<WebOrder>, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IReceiver, IOrder, INpDisposable, IDisposable
    {
        public DateTime? DateUtc { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public DateTime? TransferDate { get; set; }
        public Guid ProductMoeinGuid { get; set; }
        public Guid? ProductTafsilGuid { get; set; }
        public Guid? DiscountTafsilGuid { get; set; }
        public Guid DiscountMoeinGuid { get; set; }
        public int AttachmentNo { get; set; }
        public short StatusId { get; set; }
        public Guid? IntroductionMethodGuid { get; set; }
        public WebTableRelationShip LinkedSanads { get; set; }
        public PacketParser.Entities.MetaData.OrderMetaData MetaData { get; set; }
        public bool? KardexAffective { get; set; }
        public bool? SanadAffective { get; set; }
        public string CustomerNationalCode { get; set; }
        public string CustomerEconomicNumber { get; set; }
        public string SellerEconomicNumber { get; set; }
        public CustomerType CustomerType { get; set; }
        public string TaxCustZipCode { get; set; }
        public string CustomerBrachCode { get; set; }
        public string SellerBrachCode { get; set; }
        public EnTaxBillType TaxBillType { get; set; }
        public DateTime? TasvieDate { get; set; }
        public DateTime? TasvieDateMoaser { get; set; }
        public EnTaxInvoiceTemplate Template { get; set; }
        public string ContractUniqueId { get; set; }
        public string CustomsLicenseNumber { get; set; }
        public string CustomsCode { get; set; }
        public DateTime? CottageDate { get; set; }
        public string CottageNumber { get; set; }
        public EnTaxTasvieMethod? TaxTasvieMethod { get; set; }
        /// <summary>
        /// Constant of 100 for chunk size in KB, kept as a private member of the order.
        /// </summary>
        private const int ChunckSizeKB = 100;

        #region Constructors

        public WebOrder()
        {

        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Each event is an async handler returning a Task; DataReceived raises it through
        /// Utilities.RaiseEvent with the connection's cancellation token, and awaits it before
        /// returning.
        /// </summary>
        public event Func<object, PacketParser.EventArgs.ConnectionEventArgs<WebOrder>, Task> OnSaveRequest;
        public event Func<object, PacketParser.EventArgs.ConnectionEventArgs<WebOrder>, Task> OnSaveTempRequest;
        public event Func<object, PacketParser.EventArgs.SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, PacketParser.EventArgs.SaveResponseEventArgs, Task> OnSaveTempResponse;
        public event Func<object, PacketParser.EventArgs.ReadOperationEventArgs, Task> OnReadRequest;
        public event Func<object, PacketParser.EventArgs.ConnectionEventArgs<WebOrder>, Task> OnReadResponse;

        #endregion Events

        #region Properties

        /// <summary>
        /// GenerateReadResponse logs an error for any order whose value here, after
        /// Text.RemoveNoNumbers and Trim, is empty, but still builds its packets.
        /// </summary>
        public string HostRefrenced { get; set; }
        public List<WebSanad_Det> ListSanad { get; set; }

        public List<WebTableRelationShip> RelationList { get; set; }

        /// <summary>
        /// The true flag makes any read or write of this property a compile error; ChangeStatus,
        /// which starts as New, carries the add or edit state.
        /// </summary>
        [Obsolete("Use ChangeStatus!", true)]
        public bool IsAdd { get; set; }

        public string BuyFactorNumber { get; set; }

        public List<WebOrderDetail> ListKala { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Backing store of UserAccGuid, despite its name.
        /// </summary>
        private Guid _CashierAccGuid;

        public Guid UserAccGuid
        {
            get { return _CashierAccGuid; }
            // The setter copies the guid into Pardakht and Reception only at the moment it runs; a
            // Pardakht or Reception assigned afterwards keeps its own UserGuid until UserAccGuid
            // is set again.
            set
            {
                _CashierAccGuid = value;
                if (Pardakht != null)
                {
                    Pardakht.UserGuid = value;
                }

                if (Reception != null)
                {
                    Reception.UserGuid = value;
                }
            }
        }

        public int MoeinId { get; set; }
        public int Id2 { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public string Time
        {
            // The colons are escaped because TimeSpan custom formats treat them as literals only
            // when escaped; a Date of 14:05:09 yields "14:05:09". Left out of JSON and XML since
            // it is derived from Date.
            get { return Date.TimeOfDay.ToString(@"hh\:mm\:ss"); }
        }

        public decimal Discount { get; set; }
        public string Description { get; set; }
        public decimal Keraye { get; set; }
        /// <summary>
        /// Starts as OrderSell without passing through the setter's check.
        /// </summary>
        private Document _factorType = Document.OrderSell;

        public Document FactorType
        {
            get => _factorType;
            // Only the eight order, return, pro-forma, waste and consignment kinds are accepted;
            // any other Document value, including opening balance and returned cheques, throws
            // ArgumentException and leaves the previous value in place, so deserializing such a
            // value into an order fails.
            set
            {
                switch (value)
                {
                    case Document.OrderBuy: break;
                    case Document.OrderSell: break;

                    case Document.OrderBackBuy: break;
                    case Document.OrderBackSell: break;

                    case Document.PishFactor: break;
                    case Document.Zayeat: break;

                    case Document.OrderSellAmani: break;
                    case Document.OrderBuyAmani: break;

                    case Document.EftetaheHesab:
                    case Document.CheckAshkhasBargasht:
                    case Document.CheckShakhsiBargasht:
                    default:
                        throw new ArgumentException($"Value({value}) for FactorType is not valid!");
                }
                _factorType = value;
            }
        }

        [JsonIgnore]
        [XmlIgnore]
        public string FactorTypeFa
        {
            get { return Utilities.GetDisplay(FactorType); }
        }

        public EnPriceType PriceType { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public Guid? AghsatGuid { get; set; }

        public int SanadNumber
        {
            // Read-only alias of SanadNo.
            get { return SanadNo; }
        }

        public SanadSt SanadSt { get; set; }

        public int SanadNo { get; set; }

        public int B4MoeinId { get; set; }

        public string BarnameNo { get; set; }
        public short PrintCount { get; set; }
        public DateTime? PrintDate { get; set; }

        public virtual decimal TotalBazaryab
        {
            // Plain sum of the four virtual B amounts, e.g. 100 + 0 + 50 + 0 gives 150; overriding
            // any B property changes this total too.
            get { return B1 + B2 + B3 + B4; }
        }

        public string BazaryabFullName { get; set; }

        public string CustomerFullName { get; set; }

        public decimal SumKala
        {
            get
            {
                // A null ListKala and any null row both count as zero, so an order with no items
                // gives 0 rather than throwing.
                var result = ListKala?.Sum(p => p?.RowSum ?? decimal.Zero);
                return result ?? decimal.Zero;
            }
        }

        public double SumQuantity
        {
            get
            {
                // Same null handling as SumKala, summed in double.
                var result = ListKala?.Sum(p => p?.Quantity ?? 0d);
                return result ?? 0;
            }
        }

        public decimal Sum
        {
            // Header Discount is subtracted and Keraye added to the item total: 1000 - 50 + 20
            // gives 970. Row discounts from DiscountRows are not subtracted here.
            get { return SumKala - Discount + Keraye; }
        }

        public decimal TotalSum
        {
            // Adds Avarez and Tax on top of Sum, so with Sum 970, Avarez 10 and Tax 90 the result
            // is 1070.
            get { return Sum + Avarez + Tax; }
        }

        public virtual decimal B1 { get; set; }

        public int B1TafsilId { get; set; }
        public int B1MoeinId { get; set; }

        public virtual decimal B2 { get; set; }

        public int B2TafsilId { get; set; }
        public int B2MoeinId { get; set; }

        public virtual decimal B3 { get; set; }

        public int B3TafsilId { get; set; }
        public int B3MoeinId { get; set; }

        public virtual decimal B4 { get; set; }

        public int B4TafsilId { get; set; }

        public int TasvieDay { get; set; }

        /// <summary>
        /// Recomputed from Date on every read through Calendar.MiladiToCalture; being read-only it
        /// carries no state of its own.
        /// </summary>
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToCalture(Date);

        public DateTime Modified { get; set; }
        public int FishNo { get; set; }
        public decimal Tax { get; set; }
        public int TaxHTreeId { get; set; }

        public Guid? TaxTafsilGuid { get; set; }

        public Guid? TaxMoeinGuid { get; set; }

        public int AvarezHTreeId { get; set; }
        public decimal Avarez { get; set; }
        public int SendPcCount { get; set; }

        public ENSource Source { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public string SourceFa
        {
            get { return Utilities.GetDisplay(Source); }
        }

        public string LkSerial { get; set; }
        public string HddSerial { get; set; }
        public int TafsilId { get; set; }
        public string CpuSerial { get; set; }
        public DateTime DateSabt { get; set; }
        /// <summary>
        /// Created with the order so it is not null on a freshly constructed instance.
        /// </summary>
        public WooOrder WooOrder { get; set; } = new WooOrder();

        public long AndroidImeLong { get; set; }
        public string AndroidIme { get; set; }
        public string Ip { get; set; }

        /// <summary>
        /// Stays empty until set or until CheckValidation assigns a new one.
        /// </summary>
        public Guid Guid { get; set; } = Guid.Empty;

        public short DailyFactorNo { get; set; }

        public decimal TotalHazine1 { get; set; }
        public decimal TotalHazine2 { get; set; }
        public decimal TotalHazine3 { get; set; }
        public decimal TotalHazine4 { get; set; }
        public decimal TotalHazine5 { get; set; }
        public decimal TotalHazine { get; set; }
        public int ReferencedId { get; set; }

        public decimal AghlamSum { get; set; }

        public decimal TotalDiscount { get; set; }

        public int PardakhtId { get; }

        public Guid? PardakhtGuid { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public decimal PardakhtSum
        {
            get
            {
                // Zero when no Pardakht is attached.
                return Pardakht?.Sum ?? decimal.Zero;
            }
        }

        public int ReceptionId { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public decimal ReceptionSum
        {
            get
            {
                // Zero when no Reception is attached.
                return Reception?.Sum ?? decimal.Zero;
            }
        }

        public EntityChangeSt ChangeStatus { get; set; } = EntityChangeSt.New;

        public decimal BeforeAccount { get; set; }
        public decimal AfterAccount { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public decimal DiscountRows
        {
            get
            {
                // Sum of the per-row Discount values, with a null list or null rows counting as
                // zero; kept apart from the header Discount used in Sum.
                var result = ListKala?.Sum(p => p?.Discount ?? decimal.Zero);
                return result ?? decimal.Zero;
            }
        }

        /// <summary>
        /// Local time at construction, used by Time, DateSh and the range check in CheckValidation.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Now;
        public WebPardakht Pardakht { get; set; }
        public WebReception Reception { get; set; }
        public List<WebGardeshTafsili> SanadArr { get; set; }
        public int FareMoeinId { get; set; }

        public int FareTafsilId { get; set; }

        private DateTime? _deliveryDate;

        public DateTime? DeliveryDate
        {
            // Returns null while DeliveryStatus is null even if a date was stored; the stored
            // value is kept and reappears once DeliveryStatus becomes true or false, so the order
            // in which the two are set does not matter.
            get => DeliveryStatus != null ? _deliveryDate : null;
            set => _deliveryDate = value;
        }

        public int DeliveryId { get; set; }
        public bool? DeliveryStatus { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public string DeliveryStatusFa
        {
            get
            {
                // Three states: null means sent, false means a delivery error, true means
                // delivered.
                if (DeliveryStatus == null) return "ارسال شده";

                if (DeliveryStatus == false) return "خطا در تحویل";

                return "تحویل شده";
            }
        }

        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }

        public bool IsTemp { get; set; }

        /// <summary>
        /// The initializer is what makes new orders start as true; DefaultValue only describes that
        /// default to tools that read the attribute.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        public Guid TafsilGuid { get; set; } = Guid.Empty;

        public Guid? FareTafsilGuid { get; set; }
        public Guid? FareMoeinGuid { get; set; }
        public Guid? B1TafsilGuid { get; set; }
        public Guid? B2TafsilGuid { get; set; }
        public Guid? B3TafsilGuid { get; set; }
        public Guid? B4TafsilGuid { get; set; }
        public Guid? B1MoeinGuid { get; set; }
        public Guid? B2MoeinGuid { get; set; }
        public Guid? B3MoeinGuid { get; set; }
        public Guid? B4MoeinGuid { get; set; }
        /// <summary>
        /// Left out of JSON and XML output, so customer details travel in the Cust fields instead.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public WebCus CusInfo { get; set; }

        public string CustName { get; set; }
        public string CustFamily { get; set; }
        public string CustMobile { get; set; }
        public string CustAddress { get; set; }

        public string CustZipCode { get; set; }

        public string CustTell { get; set; }

        public Guid? HazineTafsilGuid1 { get; set; }

        public Guid? HazineTafsilGuid2 { get; set; }

        public Guid? HazineTafsilGuid3 { get; set; }

        public Guid? HazineTafsilGuid4 { get; set; }

        public Guid? HazineTafsilGuid5 { get; set; }
        public Guid? HazineMoeinGuid1 { get; set; }
        public Guid? HazineMoeinGuid2 { get; set; }
        public Guid? HazineMoeinGuid3 { get; set; }
        public Guid? HazineMoeinGuid4 { get; set; }
        public Guid? HazineMoeinGuid5 { get; set; }

        public Guid? AvarezTafsilGuid { get; set; }
        public Guid? AvarezMoeinGuid { get; set; }

        public Guid MoeinGuid { get; set; }

        public PaymentMethod PaymentMethod { get; set; }

        public string SellerFactorNo { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public string PaymentMethodFa
        {
            get { return Utilities.GetDisplay(PaymentMethod); }
        }

        /// <summary>
        /// Set only by Dispose and checked at the start of DataReceived.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        public List<Guid> LinkedFiles { get; set; }
        public List<WebTableRelationShip> LinkedSanad { get; set; }
        
        public short CountPersons { get; set; }
        public short TableNO { get; set; }

        #endregion Properties

        #region Methods

        #region Static Methods

        /// <summary>
        /// A null or empty sequence throws NullReferenceException, which the catch logs and
        /// rethrows like any other failure; otherwise every order is packed under PishFactor with
        /// the SaveRequest code and the extra GeneratePackets arguments passed as shown.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebOrder> item)
        {
            using var j = new JaegerMonitor();
            try
            {
                if (item == null || !item.Any())
                {
                    throw new NullReferenceException();
                }

                return item?.GeneratePackets(PacketType.PishFactor, (short)OrderActions.SaveRequest, null, false, null, 0, false);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Same empty check and log-and-rethrow as GenerateSaveRequest, but tagged SaveTempRequest
        /// and using GeneratePackets defaults.
        /// </summary>
        public static List<Packet> GenerateSaveTempRequest(List<WebOrder> lst)
        {
            using var j = new JaegerMonitor();
            try
            {
                if (lst == null || lst != null && lst.Count() == 0)
                {
                    throw new NullReferenceException();
                }

                return lst.GeneratePackets(PacketType.PishFactor, (short)OrderActions.SaveTempRequest);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }

        /// <param name="ChangeReadST">True if Change ReadSt to ReadStatus.InProgress</param>
        public static Packet GenerateReadRequest(ReadStatus status, bool ChangeReadST, short Top)
        {
            using var j = new JaegerMonitor();
            try
            {
                var args = new List<string>();

                var customArgs = new PacketParser.EventArgs.ReadOperationEventArgs
                {
                    Status = status,
                    ChangeReadST = ChangeReadST,
                    Top = Top
                };

                args.Add(Convert.ToInt16(OrderActions.ReadRequest).ToString());
                args.Add(customArgs.ToString());

                return new Packet(PacketType.PishFactor, (short)OrderActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 300000);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Wraps one save answer in an array and delegates to the list overload; an exception there
        /// is logged by it and then again here before it reaches the caller.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(int HostID, Guid guid,
                                                        DateTime Date, string Shortmessage, string message, bool SaveResultStatus)
        {
            using var j = new JaegerMonitor();
            try
            {
                var save = new PacketParser.EventArgs.SaveResponse
                {
                    ReferencedId = HostID,
                    Guid = guid,
                    Date = Date,
                    Shortmessage = Shortmessage,
                    Message = message,
                    SaveResultStatus = SaveResultStatus
                };

                return GenerateSaveResponse(new[] { save });
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Null or empty input throws NullReferenceException, logged and rethrown; otherwise each
        /// answer becomes part of packets tagged SaveResponse.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<PacketParser.EventArgs.SaveResponse> lst)
        {
            using var j = new JaegerMonitor();
            try
            {
                if (lst == null || lst != null && lst.Count() == 0)
                {
                    throw new NullReferenceException();
                }

                return lst?.GeneratePackets(PacketType.PishFactor, (short)OrderActions.SaveResponse, null, false, null, 0, false);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Has no empty check: null input returns null instead of throwing, and all other input is
        /// passed straight to GeneratePackets with the SaveTempResponse code.
        /// </summary>
        public static List<Packet> GenerateSaveTempResponse(IEnumerable<PacketParser.EventArgs.SaveResponse> lst)
        {
            using var j = new JaegerMonitor();
            try
            {
                return lst?.GeneratePackets(PacketType.PishFactor, (short)OrderActions.SaveTempResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// SaveResponse ReferencedId must be filled!
        /// </summary>
        /// <param name="items"></param>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebOrder> items, bool isSync = false)
        {
            if (items == null || items.Count() <= 0)
            {
                throw new NullReferenceException();
            }

            using var j = new JaegerMonitor();
            try
            {
                if (items == null || items != null && items.Count() == 0)
                {
                    throw new NullReferenceException();
                }

                if (items?.Where(x => Text.RemoveNoNumbers(x.HostRefrenced, "").Trim() == "").Any() == true)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(new Exception($"Order RefrencedId not set data:{items}"), "");
                }

                return items?.GeneratePackets(PacketType.PishFactor, (short)OrderActions.ReadResponse, isSync: isSync);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Returns null for null input without logging; otherwise packs the orders with the Reset
        /// code, which DataReceived ignores on arrival.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebOrder> orders)
        {
            if (orders == null)
            {
                return null;
            }

            return orders.GeneratePackets(PacketType.PishFactor, (short)OrderActions.Reset);
        }

        #endregion Static Methods

        /// <summary>
        /// Collects every problem into one ReturnedSaveFuncInfo instead of stopping at the first,
        /// and records exceptions there rather than throwing. It also assigns a new Guid when the
        /// current one is empty, even if validation then fails.
        /// </summary>
        public virtual ReturnedSaveFuncInfo CheckValidation()
        {
            using var j = new JaegerMonitor();
            var result = new ReturnedSaveFuncInfo();
            try
            {
                if (Guid == Guid.Empty)
                {
                    Guid = Guid.NewGuid();
                }
                // Dates strictly before 2010-01-01 or after 2099-01-01 are rejected, so 2009-12-31
                // fails while 2010-01-01 itself passes.
                if (Date < new DateTime(2010, 1, 1) || Date > new DateTime(2099, 1, 1))
                {
                    result.AddReturnedValue(ReturnedState.Error,$"تاریخ وارد شده معتبر نمی باشد Date:{Date.ToString()}", Date.Date.ToString());
                }
                if (ListKala == null || ListKala?.Count == 0)
                {
                    result.AddReturnedValue(ReturnedState.Error, "عدم امکان ثبت فاکتور فاقد اقلام - وب سرویس ثبت فاکتور", "ListKala");
                }

                // The customer counts as chosen when either TafsilId is positive or TafsilGuid is
                // set; only both missing is an error.
                if (TafsilId <= 0 && TafsilGuid == Guid.Empty)
                {
                    result.AddReturnedValue(ReturnedState.Error, $"ردیف شخص انتخاب شده معتبر نمی باشد", TafsilGuid.ToString());
                }
                if (ListKala != null)
                {
                    // Each row needs a depot and a product, each identified by a positive id or a
                    // non-empty guid; a null row throws here and ends up in the result through the
                    // catch.
                    foreach (var item in ListKala)
                    {
                        if (item.DepotId <= 0 && item.DepotGuid == Guid.Empty)
                        {
                            result.AddReturnedValue(ReturnedState.Error, $"ردیف انبار انتخاب شده معتبر نمی باشد", item.DepotGuid.ToString());
                        }
                        if (item.ProductId <= 0 && item.ProductGuid == Guid.Empty)
                        {
                            result.AddReturnedValue(ReturnedState.Error, $"ردیف کالا انتخاب شده معتبر نمی باشد", item.ProductGuid.ToString());
                        }

                    }
                }
            }
            catch (Exception exp)
            {
                result.AddReturnedValue(exp, "");
            }

            return result;
        }

        /// <summary>
        /// Get PacketAction Enum Name.
        /// <para>Retrun Error(action) if can't convert to enum</para>
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                var enumAction = (OrderActions)action;
                return enumAction.ToString();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Get PacketAction Display Name.
        /// <para>Retrun Error(action) if can't convert to enum</para>
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public string GetPacketActionName(short action)
        {
            // Returns whatever Utilities.GetDisplay yields for the cast value; any exception from
            // it is logged and replaced by text such as Error(99).
            try
            {
                return Utilities.GetDisplay((OrderActions)action);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "");
                return $"Error({action})";
            }
        }

        /// <summary>
        /// These numbers travel as the packet's PacketActions short, so changing them breaks peers.
        /// Unnumbered members follow their predecessor: SaveTempRequest is 3, SaveTempResponse 4,
        /// ReadRequest 5, ReadResponse 6 and Reset 7, before the explicit 8 to 16.
        /// </summary>
        public enum OrderActions
        {
            [PersianName("نامشخص")]
            Unknown = 0,

            [PersianName("درخواست ذخیره")]
            SaveRequest = 1,

            [PersianName("پاسخ به درخواست ذخیره")]
            SaveResponse = 2,

            [PersianName("درخواست ذخیره موقت")]
            SaveTempRequest,

            [PersianName("پاسخ به درخواست ذخیره موقت")]
            SaveTempResponse,

            [PersianName("درخواست خواندن")]
            ReadRequest,

            [PersianName("سینک")]
            ReadResponse,

            [PersianName("ریست")]
            Reset,

            [PersianName("ارسال صورت حساب به سامانه مودیان")] TaxSendOrderRequest = 8,
            [PersianName("پاسخ به صورت حساب سامانه مودیان")] TaxSendOrderResponse = 9,
            [PersianName("رهگیری صورت حساب از سامانه مودیان")] TaxOrderTrackRequest = 10,
            [PersianName("پاسخ به رهگیری صورت حساب از سامانه مودیان")] TaxOrderTrackResponse = 11,
            [PersianName("درخواست ذخیره پاسخ رهگیری مودیان")] TaxOrderTrackSaveRequest = 12,
            [PersianName("پاسخ درخواست ذخیره رهگیری مودیان")] TaxOrderTrackSaveResponse = 13,
            [PersianName("درخواست استعلام وضعیت کد اقتصادی در سامانه مودیان")] TaxEconomicCodeStateRequest = 14,
            [PersianName("پاسخ درخواست استعلام وضعیت کد اقتصادی در سامانه مودیان")] TaxEconomicCodeStateResponse = 15,
            // The save answers (SaveResponse list) that the web-shop sync (044 WooOrder) reads for a shop's orders.
            SaveOrders = 16,
        }

        /// <summary>
        /// Method for seperating data packets.
        /// </summary>
        /// <param name="pack"></param>
        public async Task DataReceived(Packet pack, string connectionUniqueId,ConnectionData connection)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using var j = new JaegerMonitor();
            try
            {
                switch ((OrderActions)pack.PacketActions)
                {
                    case OrderActions.ReadResponse:
                        {
                            var customargs = new PacketParser.EventArgs.ConnectionEventArgs<WebOrder>(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnReadResponse, this, customargs, connection.cancellationToken);
                            break;
                        }
                    case OrderActions.ReadRequest:
                        {
                            var customargs = Json.FromJson<PacketParser.EventArgs.ReadOperationEventArgs>(pack.Args[1]);
                            customargs.ConnectionUniqueId = connectionUniqueId;
                            customargs.Connection = connection;
                            customargs.ConnectionUniqueId = connectionUniqueId;
                            await Utilities.RaiseEvent(OnReadRequest, this, customargs, connection.cancellationToken);
                            break;
                        }
                    case OrderActions.SaveRequest:
                        {
                            var customargs = new PacketParser.EventArgs.ConnectionEventArgs<WebOrder>(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveRequest, this, customargs, connection.cancellationToken);
                            break;
                        }
                    case OrderActions.SaveTempRequest:
                        {
                            var customargs = new PacketParser.EventArgs.ConnectionEventArgs<WebOrder>(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveTempRequest, this, customargs, connection.cancellationToken);
                            break;
                        }
                    case OrderActions.SaveResponse:
                        {
                            var customargs = new PacketParser.EventArgs.SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveResponse, this, customargs, connection.cancellationToken);
                            break;
                        }
                    case OrderActions.SaveTempResponse:
                        {
                            var customargs = new PacketParser.EventArgs.SaveResponseEventArgs(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveTempResponse, this, customargs, connection.cancellationToken);

                            break;
                        }
                    // The six tax send, track and economic-code codes are all handed to
                    // TaxDataReceived; the tax track-save codes 12 and 13 and SaveOrders 16 are
                    // not listed and fall to default.
                    case OrderActions.TaxSendOrderRequest:
                    case OrderActions.TaxOrderTrackRequest:
                    case OrderActions.TaxEconomicCodeStateRequest:
                    case OrderActions.TaxSendOrderResponse:
                    case OrderActions.TaxOrderTrackResponse:
                    case OrderActions.TaxEconomicCodeStateResponse:
                        await TaxDataReceived(pack, connectionUniqueId, connection);
                        break;
                    case OrderActions.Unknown:
                    default:
                        // This exception is caught by the general catch below and only logged, so
                        // the caller sees the call complete normally.
                        throw new NotImplementedException("نوع بسته داده جهت فاکتور به درستی وارد نشده است");
                    // Reset packets are accepted and deliberately produce no event.
                    case OrderActions.Reset:
                        // Nothing To DO
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, "");
                return;
            }
        }

        /// <summary>
        /// Lets other code raise OnSaveResponse with ready-made args and its own token, without
        /// going through packet decoding in DataReceived.
        /// </summary>
        public Task RaiseSaveResponse(PacketParser.EventArgs.SaveResponseEventArgs saveResponse, CancellationToken token)
        {
            return Utilities.RaiseEvent(OnSaveResponse, this, saveResponse, token);
        }

        #region Converter

        /// <summary>
        /// Serializes the whole order through Json.ToBytesJson; failures are logged and rethrown.
        /// </summary>
        public byte[] ToBytes()
        {
            using var j = new JaegerMonitor();
            try
            {
                return Json.ToBytesJson(this);
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, "");
                throw;
            }
        }

        #endregion Converter

        /// <summary>
        /// Joins a verb for the action with a label that is added only for OrderSell and OrderBuy,
        /// e.g. Add on a sale with Id2 15 gives "صدور فاکتور فروش (15) " followed by
        /// CustomerFullName. None leaves the verb empty so the text starts with a space, and other
        /// factor types get the verb alone.
        /// </summary>
        public string AutoTitle(ENAction act)
        {
            using var j = new JaegerMonitor();
            try
            {
                string s = "";
                switch (act)
                {
                    case ENAction.Add:
                        s = "صدور";
                        break;
                    case ENAction.Edit:
                        s = "ویرایش";
                        break;
                    case ENAction.Delete:
                        s = "حذف";
                        break;
                    case ENAction.Report:
                        s = "مشاهده";
                        break;
                    case ENAction.Login:
                        s = "ورود کاربر";
                        break;
                    case ENAction.Logout:
                        s = "خروج کاربر";
                        break;
                    case ENAction.None:
                    default:
                        break;
                }
                switch (FactorType)
                {
                    case Document.OrderSell:
                        s += " فاکتور فروش (" + Id2 + ") " + CustomerFullName;
                        break;
                    case Document.OrderBuy:
                        s += " فاکتور خرید (" + Id2 + ") " + CustomerFullName;
                        break;
                }

                return s;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Passes Id, Id2, Sum rather than TotalSum, Date and cashierCode, with 0 as the last
        /// value, to BarcodeCreator and returns its TotalBarcode text.
        /// </summary>
        public string TotalBarcode(bool BarcodeTotalEnable, string format, string Contorol, double ZaribRial, string cashierCode, string tranName = "")
        {
            return new BarcodeCreator(format, Contorol, ZaribRial, Id, Id2, Sum, Date, cashierCode, 0).TotalBarcode();
        }

        /// <summary>
        /// Appends each non-empty customer field to Description behind a "**" and a Persian label,
        /// e.g. a null Description with CustName N and CustMobile M becomes "**نام:N**همراه:M". It
        /// appends rather than replaces, so a second call repeats the fields; failures are logged
        /// only.
        /// </summary>
        public void FillDescription()
        {
            using var j = new JaegerMonitor();
            try
            {
                if (!string.IsNullOrEmpty(CustName))
                {
                    Description += "**نام:" + CustName;
                }
                if (!string.IsNullOrEmpty(CustFamily))
                {
                    Description += "**نام خانوادگی:" + CustFamily;
                }
                if (!string.IsNullOrEmpty(CustAddress))
                {
                    Description += "**آدرس:" + CustAddress;
                }
                if (!string.IsNullOrEmpty(CustMobile))
                {
                    Description += "**همراه:" + CustMobile;
                }
                if (!string.IsNullOrEmpty(CustTell))
                {
                    Description += "**تلفن:" + CustTell;
                }
                if (!string.IsNullOrEmpty(CustZipCode))
                {
                    Description += "**کدپستی:" + CustZipCode;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, "");
            }
        }

        //This code added to correctly implement the disposable pattern.

        public void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                IsDisposed = true;

                if (OnReadRequest != null)
                {
                    OnReadRequest = null;
                }
                if (OnReadResponse != null)
                {
                    OnReadResponse = null;
                }
                if (OnSaveRequest != null)
                {
                    OnSaveRequest = null;
                }
                if (OnSaveResponse != null)
                {
                    OnSaveResponse = null;
                }
                if (OnSaveTempResponse != null)
                {
                    OnSaveTempResponse = null;
                }
                ClearTaxEvents();

                ListKala = null;
                ListSanad = null;
                Pardakht = null;
                SanadArr = null;
                Reception = null;

            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, "");
            }
        }

        #endregion Methods
    }
}
