using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
#if NETSTANDARD
using static PacketParser.Misc.ExtensionsAll;
#else
#endif
namespace PacketParser.Entities
{
    [Serializable]
    public class WebProduct : Serializable<WebProduct>, IProduct, IProductCompact
    {
        public System.Collections.Generic.List<WebPrdTechnical> PrdTechnicalList { get; set; }
        private bool _isDisposed;

        public WebProduct()
        {
        }

        public int Id { get; set; }

        public EnProductType Type { get; set; }

        public string IdProduct { get; set; }

        [Obsolete]
        public string VahedName { get; set; }

        public short VahedId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public short IdGroup { get; set; }

        private decimal _buy1;

        public decimal Buy1
        {
            get { return _buy1; }
            set { _buy1 = Text.FixDecimal(value); }
        }

        private decimal _buy2;

        public decimal Buy2
        {
            get { return _buy2; }
            set { _buy2 = Text.FixDecimal(value); }
        }

        private decimal _buy3;

        public decimal Buy3
        {
            get { return _buy3; }
            set { _buy3 = Text.FixDecimal(value); }
        }

        private decimal _sell1;

        public decimal Sell1
        {
            get { return _sell1; }
            set { _sell1 = Text.FixDecimal(value); }
        }

        private decimal _BAZARYABPERCENT;

        public decimal BPercent1
        {
            get
            {
                if ((_BAZARYABPERCENT < 0) || (_BAZARYABPERCENT > 100))
                {
                    _BAZARYABPERCENT = 0;
                }

                return _BAZARYABPERCENT;
            }
            set
            {
                _BAZARYABPERCENT = value;
            }
        }

        private decimal _sell2;

        public decimal Sell2
        {
            get { return _sell2; }
            set { _sell2 = Text.FixDecimal(value); }
        }

        private decimal _sell3;

        public decimal Sell3
        {
            get { return _sell3; }
            set { _sell3 = Text.FixDecimal(value); }
        }

        private decimal _sell4;

        public decimal Sell4
        {
            get { return _sell4; }
            set { _sell4 = Text.FixDecimal(value); }
        }

        private decimal _sell5;

        public decimal Sell5
        {
            get { return _sell5; }
            set { _sell5 = Text.FixDecimal(value); }
        }

        private decimal _sell6;

        public decimal Sell6
        {
            get { return _sell6; }
            set { _sell6 = Text.FixDecimal(value); }
        }

        private decimal _sell7;

        public decimal Sell7
        {
            get { return _sell7; }
            set { _sell7 = Text.FixDecimal(value); }
        }

        private decimal _sell8;

        public decimal Sell8
        {
            get { return _sell8; }
            set { _sell8 = Text.FixDecimal(value); }
        }

        public string Pic { get; set; }
        public decimal Height { get; set; }
        public decimal Width { get; set; }
        private List<Guid> types;

        public List<Guid> Types
        {
            get
            {
                if (types != null)
                {
                    if (types.Any() && !types.Contains(this.Guid))
                    {
                        types.Add(this.Guid);
                    }
                }
                return types;
            }
            set => types = value;
        }

        public decimal Weight { get; set; }
        public string T1 { get; set; }
        public string T2 { get; set; }
        public string T3 { get; set; }
        public string T4 { get; set; }
        public string T5 { get; set; }
        public string T6 { get; set; }
        public string T7 { get; set; }
        public string T8 { get; set; }

        /// <summary>
        /// مانده کالا
        /// </summary>
        public ProductMojodiSt Mojodi { get; set; } = ProductMojodiSt.DepotDefault;

        public ProductMojodiSt C4 { get => Mojodi; set => Mojodi = value; }
        public bool IsSimple()
        {
            if (V2Guid == null || V2Guid == Guid.Empty)
            {
                if (V3Guid == null || V3Guid == Guid.Empty)
                {
                    if (V4Guid == null || V4Guid == Guid.Empty)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        private decimal _Discount_Percent;
        public decimal DiscountPercent
        {
            get
            {

                if ((_Discount_Percent < 0) || (_Discount_Percent > 100))
                {
                    _Discount_Percent = 0;
                }

                return _Discount_Percent;
            }
            set
            {
                _Discount_Percent = value;
            }
        }

        public PayementType PayementType { get; set; }

        public string GroupName { get; set; }
        public float Amount { get; set; }

        public bool IsTax { get; set; }

        public DateTime Modified { get; set; }
        public bool ScaleSt { get; set; }
        private decimal _BPercent2;

        public decimal BPercent2
        {
            get
            {
                if ((_BPercent2 < 0) || (_BPercent2 > 100))
                {
                    _BPercent2 = 0;
                }

                return _BPercent2;
            }
            set
            {
                _BPercent2 = value;
            }
        }
        private decimal _BPercent3;

        public decimal BPercent3
        {
            get
            {
                if ((_BPercent3 < 0) || (_BPercent3 > 100))
                {
                    _BPercent3 = 0;
                }

                return _BPercent3;
            }
            set
            {
                _BPercent3 = value;
            }
        }

        private decimal _BPercent4;

        public decimal BPercent4
        {
            get
            {
                if ((_BPercent4 > 100) || (_BPercent4 < 0))
                {
                    _BPercent4 = 0;
                }

                return _BPercent4;
            }
            set
            {
                _BPercent4 = value;
            }
        }

        public long Code { get; set; }
        public short V2Id { get; set; }
        public short V3Id { get; set; }
        public short V4Id { get; set; }
        public decimal V2Qt { get; set; }
        public decimal V3Qt { get; set; }
        public decimal V4Qt { get; set; }
        public decimal Score { get; set; }

        public float Sell1Qt { get; set; }

        public float Sell2Qt { get; set; }

        public float Sell3Qt { get; set; }

        public float Sell4Qt { get; set; }

        public float Sell5Qt { get; set; }

        public float Sell6Qt { get; set; }

        public float Sell7Qt { get; set; }

        public float Sell8Qt { get; set; }
        public bool Special { get; set; }

        public double SellSood1 { get; set; }

        public double SellSood2 { get; set; }

        public double SellSood3 { get; set; }

        public double SellSood4 { get; set; }

        public double SellSood5 { get; set; }

        public double SellSood6 { get; set; }

        public double SellSood7 { get; set; }

        public double SellSood8 { get; set; }

        public double SellKasr1 { get; set; }

        public double SellKasr2 { get; set; }

        public double SellKasr3 { get; set; }

        public double SellKasr4 { get; set; }

        public double SellKasr5 { get; set; }

        public double SellKasr6 { get; set; }

        public double SellKasr7 { get; set; }

        public double SellKasr8 { get; set; }

        public bool IsSerial { get; set; }

        public decimal BuyLast { get; set; }

        public decimal KardexPrice { get; set; }

        public bool AutoSellSt { get; set; }

        public List<WebPrdAnbarRelation> PrdAnbarRelation { get; set; }

        public List<WebBarcode> PrdBarcode
        {
            get
            {
                return barcodes?.ToList();
            }
            set
            {
                barcodes = value;
            }
        }

        private List<WebBarcode> barcodes;

        public Guid GuidGroup { get; set; }

        public Guid GuidVahed { get; set; }

        public Guid? V2Guid { get; set; }

        public Guid? V3Guid { get; set; }

        public List<string> ImageListData { get; set; }

        public Guid? V4Guid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime ResetTime { get; set; }

        public string Tags { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public DateTime? DeliveryDate { get; set; } = null;

        [Newtonsoft.Json.JsonIgnore]
        public int DeliveryId { get; set; } = 0;

        public decimal GetPrice(EnPriceType level)
        {
            switch (level)
            {
                case EnPriceType.sell1:
                    return Sell1;

                case EnPriceType.sell2:
                    return Sell2;

                case EnPriceType.sell3:
                    return Sell3;

                case EnPriceType.sell4:
                    return Sell4;

                case EnPriceType.sell5:
                    return Sell5;

                case EnPriceType.sell6:
                    return Sell6;

                case EnPriceType.sell7:
                    return Sell7;

                case EnPriceType.sell8:
                    return Sell8;

                default:
                    return Sell1;
            }
        }

        public List<Guid> ProductAttributeGuids
        {
            get;
            set;
        }

        public string Sku
        {
            get;
            set;
        }

        public string Slug
        {
            get; set;
        }

        public event Func<object, EventArgs.ConnectionEventArgs<EventArgs.ProductReadEventArgs>, Task> OnReadRequest;

        public event Func<object, ConnectionEventArgs<WebProduct>, Task> OnReadResponse;

        public event Func<object, ConnectionEventArgs<WebProduct>, Task> OnSaveRequest;

        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        public event Func<object, ConnectionEventArgs<WebProduct>, Task> OnSync;

        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeletedRequest;

        #region ریموت

        public static Packet GenerateReadRequest(List<System.Guid> ProductGuids, DateTime? modified = null, List<Guid> GroupGuids = null)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                return new Packet(PacketType.Product, (short)ProductActions.ReadRequest,
                      null, new List<string>() {
                          ((short)PacketParser.EventArgs.ReceiveStatus.Send).ToString(),
                          new List<EventArgs.ProductReadEventArgs>() {
                              new EventArgs.ProductReadEventArgs(){
                              Modified=modified,
                              ProductGuids=ProductGuids,
                              GroupGuids=GroupGuids,
                              }
                          }.ToStringJson()

                      }.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public static List<Packet> GenerateReadResponse(IEnumerable<WebProduct> items, int partitionId, bool isSync = false)
        {
            if (items == null || items.Count() <= 0)
            {
                throw new NullReferenceException();
            }
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                return items.GeneratePackets(PacketType.Product, ((short)ProductActions.ReadResponse), isSync: isSync, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static List<Packet> GenerateDeleteRequest(IEnumerable<System.Guid> products, int partitionId)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (products == null || ((products != null && products.Count() == 0)))
                {
                    throw new NullReferenceException();
                }

                return products.GeneratePackets(PacketType.Product, ((short)ProductActions.DeleteRequest), partitionId: partitionId, deliveryRequest: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebProduct> products, int partitionId)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (products == null || ((products != null && products.Count() == 0)))
                {
                    throw new NullReferenceException();
                }

                return products.GeneratePackets(PacketType.Product, ((short)ProductActions.DeleteRequest), partitionId: partitionId, deliveryRequest: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        public static List<Packet> GenerateSaveRequest(IEnumerable<WebProduct> products, int partitionId, bool deliveryRequest = true)
        {
            using var jaegerMonitor = new JaegerMonitor();
            if (products == null || !products.Any())
            {
                throw new NullReferenceException(nameof(products));
            }
            try
            {
                string debugContent = Utilities.GenerateDebugDescription(products.Select(p => string.Format("{0}/{1}", p.Guid, p.Name)), 5);
                return products.GeneratePackets(PacketType.Product, ((short)ProductActions.SaveRequest), debugContent: debugContent, partitionId: partitionId, deliveryRequest: deliveryRequest);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using var jaegerMonitor = new JaegerMonitor();
            if (responses == null || ((responses != null && responses.Count() == 0)))
            {
                throw new NullReferenceException();
            }
            try
            {
                string debugContent = Utilities.GenerateDebugDescription(responses.Select(p => string.Format("Guid:{0}/Success:{1}/{2}", p.Guid, p.SaveResultStatus, p.Message)), 5);
                return responses.GeneratePackets(PacketType.Product, ((short)ProductActions.SaveResponse), debugContent: debugContent);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static List<Packet> GenerateReset(IEnumerable<WebProduct> products)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                return products?.GeneratePackets(PacketType.Product, ((short)ProductActions.Reset), debugContent: string.Format("Count:{0}", products?.Count()), deliveryRequest: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return null;
        }

        #endregion ریموت

        #region GetPacket

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                ProductActions productAction = (ProductActions)action;
                return productAction.ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((ProductActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                switch ((ProductActions)pack.PacketActions)
                {
                    case ProductActions.SaveRequest:
                        if (OnSaveRequest == null)
                        {
                            throw new Exception("there is no eventHandller for WebProduct.OnSaveRequest");
                        }
                        var saveReqArg = new ConnectionEventArgs<WebProduct>(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveRequest, this, saveReqArg
                        , connection.cancellationToken);
                        break;

                    case ProductActions.SaveResponse:
                        if (OnSaveResponse == null)
                        {
                            throw new Exception("there is no eventHandller for WebProduct.SaveResponse");
                        }
                        var saveResponseArg = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                        await Utilities.RaiseEvent(OnSaveResponse, this, saveResponseArg
        , connection.cancellationToken);
                        break;

                    case ProductActions.ReadRequest:
                        if (OnReadRequest == null)
                        {
                            throw new Exception("there is no eventHandller for WebProduct.ReadRequest");
                        }
                        var readReqArg = new ConnectionEventArgs<EventArgs.ProductReadEventArgs>(pack, connectionUniqueId, connection)
                        {
                            ConnectionData = Json.FromJson<List<EventArgs.ProductReadEventArgs>>(pack.Args[1])
                        };
                        await Utilities.RaiseEvent(OnReadRequest, this, readReqArg
                            , connection.cancellationToken);
                        break;

                    case ProductActions.ReadResponse:
                        if ((OnReadResponse == null && OnSync == null))
                        {
                            throw new Exception("there is no eventHandller for WebProduct.ReadResponse");
                        }
                        var readResArg = new ConnectionEventArgs<WebProduct>(pack, connectionUniqueId, connection);
                        try
                        {
                            if (pack.IsSynced)
                            {
                                await Utilities.RaiseEvent(OnSync, this, readResArg
        , connection.cancellationToken);
                            }
                            else
                            {
                                await Utilities.RaiseEvent(OnReadResponse, this, readResArg
        , connection.cancellationToken);
                            }
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                        }
                        break;
                    case ProductActions.DeleteRequest:
                        if (OnDeletedRequest == null)
                        {
                            throw new Exception("there is no eventHandller for WebProduct.DeleteRequest");
                        }
                        var deleteReqArgs = new ConnectionEventArgs<Guid>(pack, connectionUniqueId, connection);
                        try
                        {
                            await Utilities.RaiseEvent(OnDeletedRequest, this, deleteReqArgs
        , connection.cancellationToken);
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                        }

                        break;
                    default:
                        throw new Exception($"action({pack.PacketActions}) is not defined!");
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion GetPacket

        #region IDisposable Support

        public new void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed == false)
                {
                    _isDisposed = true;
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
                    if (OnSync != null)
                    {
                        OnSync = null;
                    }

                    PrdAnbarRelation = null;
                    barcodes = null;
                    types = null;
                    base.Dispose(true);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion IDisposable Support

        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]
        public string FullTextIndexOnAllFields { get => Name + " " + this.Description + " " + IdProduct + "  " + T1 + " " + T2 + " " + T3 + " " + T4 + " " + T5 + " " + T6 + " " + T7 + " " + T8 + " "; }

        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]

        public decimal OrderPoint { get; set; }

        public string TechnicalInfoTitle1 { get; set; }

        public string TechnicalInfoTitle2 { get; set; }

        public string TechnicalInfoTitle3 { get; set; }

        public string TechnicalInfoTitle4 { get; set; }

        public string TechnicalInfoTitle5 { get; set; }

        public string TechnicalInfoTitle6 { get; set; }

        public string TechnicalInfoTitle7 { get; set; }

        public string TechnicalInfoTitle8 { get; set; }

        public System.Guid Guid { get; set; } = System.Guid.NewGuid();

        public string FullContent { get; set; } = "";
        public string QuickText { get; set; } = "";
        public string Keywords { get; set; } = "";
        public string MetaDesc { get; set; } = "";
        public string OtherPics { get; set; } = "";
        public DateTime CreateDate { get; set; } = DateTime.Now;
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        public Guid? MasterGuid { get; set; }

        public short PartitionId { get; set; }

        public decimal GetVahedQuantity(Guid prdVahedGuid)
        {
            if (prdVahedGuid == this.V2Guid)
            {
                return V2Qt;
            }

            if (prdVahedGuid == this.V3Guid)
            {
                return V3Qt;
            }

            if (prdVahedGuid == this.V4Guid)
            {
                return V4Qt;
            }

            return 1;
        }

        [Newtonsoft.Json.JsonIgnore]
        [XmlIgnore]
        public string FullTextIndexOnNameAndCodeFields { get => Name + " " + IdProduct; }

        [System.ComponentModel.DefaultValue(true)]
        public bool Status { get; set; } = true;

        [Newtonsoft.Json.JsonIgnore]
        public string DeliveryMessage { get; set; } = "";
        [Newtonsoft.Json.JsonIgnore]
        public string DeliveryShortMessage { get; set; } = "";
        [Newtonsoft.Json.JsonIgnore]
        public string HostRefrenced { get; set; } = "";


    }
}
