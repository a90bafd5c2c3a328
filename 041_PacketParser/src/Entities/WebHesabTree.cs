/*
 * Holds one account-tree record, which is also the handler for HesabTree packets. The static
 * Generate methods turn a modification date, records or save results into packets tagged with a
 * HesabActions code. DataReceived goes the other way: it casts the packet's action back to
 * HesabActions and raises the matching async event for the subscribers. The name getters fill
 * empty names with fixed labels, and the GardeshTafsili setter computes running balances. Dispose
 * clears every event and the list and marks the object disposed; after that, DataReceived throws
 * ObjectDisposedException.
 */
using PacketParser.DefaultsCoding;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    [Serializable]
    public class WebHesabTree : Serializable<WebHesabTree>, IHesabTree
    {
        public int Id { get; set; }

        [DefaultValue(HesabType.All)]
        public HesabType HType { get; set; }

        /// <summary>
        /// An alias over HType, so reading or writing either one reads or writes the same value.
        /// </summary>
        [DefaultValue(HesabType.All)]
        public HesabType A1 { get => HType; set => HType = value; }

        public int HId { get; set; }
        public int Parent { get; set; }
        public bool IsUpdated { get; set; }
        public int KolId { get; set; }
        public int MoeinId { get; set; }
        public int TafsilId { get; set; }

        private string name;

        public string Name
        {
            get
            {
                // An empty or null name is replaced by a fixed label and stored. After the first
                // read the field is never empty until it is set to null or empty again.
                if (string.IsNullOrEmpty(name))
                    name = "نام حساب";
                return name;
            }
            set => name = value;
        }

        public bool Special { get; set; }

        private string kolName;

        public string KolName
        {
            get
            {
                // Same pattern as Name: the fallback label is stored on first read.
                if (string.IsNullOrEmpty(kolName))
                    kolName = "حساب کل";
                return kolName;
            }
            set => kolName = value;
        }

        private string moeinName;

        public string MoeinName
        {
            get
            {
                // Same lazy fallback as KolName, with its own fixed label.
                if (string.IsNullOrEmpty(moeinName))
                    moeinName = "حساب معین";
                return moeinName;
            }
            set => moeinName = value;
        }

        public string CodeTafsil { get; set; }

        public decimal Account { get; set; }

        public short TafsilLevel { get; set; }

        public bool Tedadi { get; set; }

        public DateTime Modified { get; set; }

        public short GroupId { get; set; }

        public int VisitorId { get; set; }

        public Guid KolGuid { get; set; }
        public Guid TafsilGuid { get; set; }

        private Guid _tafsilLevelGuid = Guid.Empty;

        public Guid TafsilGroupGuid
        {
            get
            {
                // An explicitly set non-empty GUID wins. Otherwise the group comes from HType; for
                // example, Bank gives ParentDefaults.TafsilLevelGuids.Banks. Any unlisted type,
                // including All, falls to Others.
                if (_tafsilLevelGuid != Guid.Empty)
                    return _tafsilLevelGuid;
                switch (HType)
                {
                    case HesabType.Customers:
                        return ParentDefaults.TafsilLevelGuids.PersonsAndCompany;
                    case HesabType.Bank:
                        return ParentDefaults.TafsilLevelGuids.Banks;
                    case HesabType.Sandogh:
                        return ParentDefaults.TafsilLevelGuids.Sandooghs;
                    case HesabType.Bardasht:
                        return ParentDefaults.TafsilLevelGuids.Bardashts;
                    case HesabType.Hazine:
                        return ParentDefaults.TafsilLevelGuids.Hazineha;
                    default:
                        return ParentDefaults.TafsilLevelGuids.Others;
                }

            }
            // Assigning Guid.Empty brings back the HType-based mapping in the getter.
            set => _tafsilLevelGuid = value;
        }
        public Guid VisitorGuid { get; set; }

        [DefaultValue(ENHesabLevel.Tafsil)]
        public ENHesabLevel Level { get; set; } = ENHesabLevel.Tafsil;

        public string Code { get; set; } = "";

        public string FullCode { get; set; } = "";

        public string ParentName { get; set; } = "";

        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        [DefaultValue(ENMahiat.Debit_Credit)]
        public ENMahiat Mahiat { get; set; } = ENMahiat.Debit_Credit;

        public string MahiatName { get; set; } = "";

        public string CodeKol { get; set; } = "";

        public string CodeMoein { get; set; } = "";

        public Guid Guid { get; set; } = Guid.Empty;
        /// <summary>The record's state on the server, which decides the clients it goes to.</summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public Guid ParentGuid { get; set; }
        public string Description { get; set; }
        public DateTime DateM { get; set; }
        public bool Peygiri { get; set; }
        public bool System { get; set; }

        private List<WebGardeshTafsili> _GardeshTafsili;
        public List<WebGardeshTafsili> GardeshTafsili
        {
            get
            {
                // Returns a new list built with ToList, so adding or removing entries on the
                // result leaves the stored list unchanged. The item objects themselves are still
                // shared.
                List<WebGardeshTafsili> ret = _GardeshTafsili;
                if (ret == null)
                    return null;
                return ret.ToList();
            }
            set
            {
                try
                {
                    // Each item's Rem becomes the cumulative Credit minus Debit up to and
                    // including that item, in list order. For example, entries (Credit 100, Debit
                    // 0) then (Credit 0, Debit 30) get Rem 100 and then 70. The passed items are
                    // changed in place. If the loop throws, the error is logged and the previous
                    // list is kept.
                    decimal rem = 0;
                    if (value != null)
                    {
                        foreach (WebGardeshTafsili item in value)
                        {
                            rem += item.Credit - item.Debit;
                            item.Rem = rem;
                        }
                    }
                    _GardeshTafsili = value;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Reading copies the getter's copy again. Writing goes through the GardeshTafsili setter,
        /// so balances are recomputed.
        /// </summary>
        public List<WebGardeshTafsili> D1 { get => GardeshTafsili == null ? null : GardeshTafsili.ToList(); set => GardeshTafsili = value; }

        /// <summary>
        ///     گروه حساب
        /// </summary>
        public Guid GroupGuid { get; set; }

        public Guid MoeinGuid { get; set; }

        /// <summary>
        /// Handlers are async and are awaited by DataReceived through Utilities.RaiseEvent, using
        /// the connection's cancellation token.
        /// </summary>
        public event Func<object, HesabTreeReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebHesabTree>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebHesabTree>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebHesabTree>, Task> OnSync;
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsDisposed { get; private set; }

        public string SerializedData { get; set; }

        public static Packet GenerateReadRequest(DateTime modified)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Index 0 holds the action code as text and index 1 the read arguments in string
                // form. On ReadRequest, DataReceived parses index 1 with Json.FromJson.
                List<string> Args = new List<string>
                {
                    ((short)HesabActions.ReadRequest).ToString(),
                    new HesabTreeReadEventArgs { Modified = modified }.ToString()
                };
                return new Packet(PacketType.HesabTree, (short)HesabActions.ReadRequest, null, Args.ToArray(), 0, 1, Guid.NewGuid());
            }
            catch (Exception er)
            {
                WebErrorLog.ErrorLogInstance.StartLog(er);
                throw;
            }
        }

        public static List<Packet> GenerateReadResponse(IEnumerable<WebHesabTree> items, bool isSync, int partitionId)
        {
            // A null or empty input throws here, outside the try, straight to the caller. Failures
            // during packet generation are logged and give null instead.
            if (items == null || items.Count() <= 0)
                throw new NullReferenceException();
            using var monitor = new JaegerMonitor();
            try
            {

                return items?.GeneratePackets(PacketType.HesabTree, (short)HesabActions.ReadResponse, isSynced: isSync, partitionId: partitionId);
            }
            catch (Exception er)
            {
                WebErrorLog.ErrorLogInstance.StartLog(er);
                return null;
            }
        }

        public static List<Packet> GenerateSaveRequest(IEnumerable<WebHesabTree> hesabs, short partition)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Unlike GenerateReadResponse, this empty-input check is inside the try, so the
                // exception is logged and then rethrown.
                if (hesabs == null || hesabs != null && hesabs.Count() == 0)
                    throw new NullReferenceException();
                // Builds a readable summary from each record's Guid and Name and passes it to the
                // packets as messageFriendly.
                string message = Utilities.GenerateDebugDescription(hesabs.Select(p => $"{p.Guid}/{p.Name}"));


                return hesabs?.GeneratePackets(PacketType.HesabTree, (short)HesabActions.SaveRequest, messageFriendly: message, partitionId: partition);
            }
            catch (Exception er)
            {
                WebErrorLog.ErrorLogInstance.StartLog(er);
                throw;
            }
        }

        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses, Guid RequestId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (responses == null || responses != null && responses.Count() == 0)
                    throw new NullReferenceException();
                // The summary lists each response's Guid, SaveResultStatus and Message, and
                // RequestId is passed along to the response packets.
                string message = Utilities.GenerateDebugDescription(responses.Select(p => $"Guid:{p.Guid}/Success:{p.SaveResultStatus}/{p.Message}"));


                return responses?.GeneratePackets(PacketType.HesabTree, (short)HesabActions.SaveResponse, null, false, RequestId, 0, false, message);
            }
            catch (Exception er)
            {
                WebErrorLog.ErrorLogInstance.StartLog(er);
                throw;
            }
        }
        public string GetPacketActionName(short action)
        {
            try
            {
                // Maps the action code to its display text. On failure it logs and returns the
                // code wrapped as text, for example "Error(7)".
                return Utilities.GetDisplay((HesabActions)action);
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                return string.Format("Error({0})", action);
            }


        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // Casting a short to an enum does not check the value. An undefined code such as
                // 99 prints as "99" rather than reaching the catch.
                var actions = (HesabActions)action;
                return actions.ToString();
            }
            catch (Exception er)
            {
                WebErrorLog.Instance.StartLog(er);
                return string.Format("Error({0})", action);
            }


        }

        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            // A disposed instance refuses packets before any event is raised.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Action codes outside the four handled cases match no branch, and the packet
                    // is ignored.
                    var action = (HesabActions)pack.PacketActions;
                    switch (action)
                    {

                        case HesabActions.ReadRequest:
                            {
                                // The arguments sit at Args[1], matching the layout made by
                                // GenerateReadRequest. The connection id and connection are
                                // attached before the handlers see the request.
                                var request = Json.FromJson<HesabTreeReadEventArgs>(pack.Args[1]);
                                request.ConnectionUniqueId = connectionUniqueId;
                                request.Connection = connection;
                                await Utilities.RaiseEvent(OnReadRequest, this, request, connection.cancellationToken);
                                break;
                            }
                        case HesabActions.ReadResponse:
                            {
                                var response = new ConnectionEventArgs<WebHesabTree>(pack, connectionUniqueId, connection);
                                try
                                {
                                    // IsSynced decides between OnSync and OnReadResponse. This
                                    // inner catch also swallows OperationCanceledException,
                                    // whereas in the other cases cancellation reaches the outer
                                    // rethrow.
                                    if (pack.IsSynced)
                                        await Utilities.RaiseEvent(OnSync, this, response, connection.cancellationToken);
                                    else
                                        await Utilities.RaiseEvent(OnReadResponse, this, response, connection.cancellationToken);
                                }
                                catch (Exception er)
                                {
                                    WebErrorLog.ErrorLogInstance.StartLog(er);
                                }
                                break;
                            }
                        case HesabActions.SaveRequest:
                            {
                                var data = new ConnectionEventArgs<WebHesabTree>(pack, connectionUniqueId, connection);
                                await Utilities.RaiseEvent(OnSaveRequest, this, data, connection.cancellationToken);
                                break;
                            }
                        case HesabActions.SaveResponse:
                            {
                                var data = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                                await Utilities.RaiseEvent(OnSaveResponse, this, data, connection.cancellationToken);
                                break;
                            }




                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation goes back to the caller, while any other handler or parsing
                    // error is logged and swallowed.
                    throw;
                }
                catch (Exception er)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(er);
                }
            }

        }




        public void Dispose()
        {

            {
                try
                {
                    // Repeat calls return at once, so Dispose can be called more than once.
                    if (IsDisposed)
                        return;
                    IsDisposed = true;
                    // Nulling each event drops every subscriber, and no handler runs after
                    // disposal.
                    if (OnReadRequest != null)
                        OnReadRequest = null;
                    if (OnReadResponse != null)
                        OnReadResponse = null;
                    if (OnSaveRequest != null)
                        OnSaveRequest = null;
                    if (OnSaveResponse != null)
                        OnSaveResponse = null;
                    if (OnSync != null)
                        OnSync = null;
                    // Both assignments reach the same backing list. Because the value is null, the
                    // setter skips the balance loop and just clears the field.
                    this.D1 = null;
                    this.GardeshTafsili = null;

                }
                catch (Exception er)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(er);
                }
            }
        }
    }






}
