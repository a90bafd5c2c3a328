/*
 * Customer entity that also handles customer packet traffic. It holds the customer record, builds
 * outgoing packets for the read, save, delete, reset, temp-save, commit and password-recovery
 * actions, and turns incoming packets back into async events. The single-packet builders put the
 * action code in Args[0] and the event-args text in Args[1]; DataReceived parses Args[1] with
 * Json.FromJson and raises the matching event, so both sides must keep the same shape. Among those
 * builders, only the temp-save request carries the customer itself, as JSON bytes in the packet
 * contents. A few methods call the Department Customer HTTP API through HttpHelpers, and MapAsync
 * copies one instance's fields onto another.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// Serializable customer record whose events belong to each instance. Handlers attach to the
    /// instance that DataReceived is called on, and Dispose detaches them.
    /// </summary>
    [Serializable]
    public class WebCus : Serializable<WebCus>, ICus, ICusCompact, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IReceiver, ISyncFromClient2Server<WebCus>, IDeliverableEntity, IEditableDelivery, INpDisposable, IDisposable, IItemAsyncMapper<WebCus, WebCus>
    {
        public EnTaxType TaxType { get; set; }
        public short Version { get; set; }
        public ReturnedState ChequeBargashtiValidation { get; set; }
        public ReturnedState OrderTasvieTimeValidation { get; set; }
        public Guid? RoleGuid { get; set; }
        public short ClientVersion { get; set; }
        public string WpRoleName { get; set; }
        public Guid? AreaGuid { get; set; }
        public List<WebCustomerMetaData> MetaDataList { get; set; }
        public int Id { get; set; }
        public int IdPath { get; set; }
        public Guid SupervisorGuid { get; set; }
        public int VisitorId { get; set; }
        public decimal Account { get; set; }
        /// <summary>
        /// Separate from Tel1. Numbers does not read it, but MapAsync copies it.
        /// </summary>
        public string Tell1 { get; set; }
        /// <summary>
        /// Computed view over fifteen phone-like string slots. It is kept out of JSON, so
        /// serialized customers carry only the underlying strings.
        /// </summary>
        [JsonIgnore]
        public List<WebTafsilNumbers> Numbers
        {
            get
            {
                // Slots are read in a fixed order: Tel1, Tel2, Mob1, Mob2, Fax, then RT1 to RT10.
                // Each entry gets this customer's Guid as TafsilGuid and a fixed label string as
                // Title.
                List<WebTafsilNumbers> res = new List<WebTafsilNumbers>();
                // Only values that ParseToLong turns into more than 99 are kept, so "45" is
                // skipped. A stored "09121234567" comes out as 9121234567, because a long keeps no
                // leading zero.
                if (Utilities.ParseToLong(Tel1) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.Tel1),
                        Title = "تلفن1"
                    });
                }

                if (Utilities.ParseToLong(Tel2) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.Tel2),
                        Title = "تلفن2"
                    });
                }

                if (Utilities.ParseToLong(Mob1) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.Mob1),
                        Title = "همراه1"
                    });
                }

                if (Utilities.ParseToLong(Mob2) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.Mob2),
                        Title = "همراه2"
                    });
                }

                if (Utilities.ParseToLong(Fax) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.Fax),
                        Title = "فکس"
                    });
                }

                // The RT slots get labels that continue the numbering after Tel2, up to RT10.
                if (Utilities.ParseToLong(RT1) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT1),
                        Title = "تلفن3"
                    });
                }

                if (Utilities.ParseToLong(RT2) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT2),
                        Title = "تلفن4"
                    });
                }

                if (Utilities.ParseToLong(RT3) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT3),
                        Title = "تلفن5"
                    });
                }

                if (Utilities.ParseToLong(RT4) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT4),
                        Title = "تلفن6"
                    });
                }

                if (Utilities.ParseToLong(RT5) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT5),
                        Title = "تلفن7"
                    });
                }

                if (Utilities.ParseToLong(RT6) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT6),
                        Title = "تلفن8"
                    });
                }

                if (Utilities.ParseToLong(RT7) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT7),
                        Title = "تلفن9"
                    });
                }

                if (Utilities.ParseToLong(RT8) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT8),
                        Title = "تلفن10"
                    });
                }

                if (Utilities.ParseToLong(RT9) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT9),
                        Title = "تلفن11"
                    });
                }

                if (Utilities.ParseToLong(this.RT10) > 99)
                {
                    res.Add(new WebTafsilNumbers()
                    {
                        TafsilGuid = Guid,
                        OriginalNumber = Utilities.ParseToLong(this.RT10),
                        Title = "تلفن12"
                    });
                }

                // Returns a new list on every read, so adding to it leaves the entity unchanged;
                // assign Numbers to write values back.
                return res;
            }
            set
            {
                // Returns the number at a list position as text. It returns an empty string when
                // the list is null, when the list is too short, or when reading it throws; a
                // thrown error is logged.
                string GetNumber(short index)
                {
                    try
                    {
                        if (value == null || index >= value.Count)
                        {
                            return "";
                        }
                        return value[index].OriginalNumber.ToString();
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return "";
                    }
                }
                // Slots are filled by list position alone, in the same order the getter reads
                // them. Title and TafsilGuid of the entries are never looked at, and each slot
                // past the end of the list is set to an empty string.
                Tel1 = GetNumber(0);
                Tel2 = GetNumber(1);
                Mob1 = GetNumber(2);
                Mob2 = GetNumber(3);
                Fax = GetNumber(4);
                RT1 = GetNumber(5);
                RT2 = GetNumber(6);
                RT3 = GetNumber(7);
                RT4 = GetNumber(8);
                RT5 = GetNumber(9);
                RT6 = GetNumber(10);
                RT7 = GetNumber(11);
                RT8 = GetNumber(12);
                RT9 = GetNumber(13);
                RT10 = GetNumber(14);
            }
        }

        /// <summary>
        /// Base address for the Department Customer endpoints. It is concatenated once when the
        /// type is initialized, so later changes to HttpHelpers.ApiUrl are not seen here.
        /// </summary>
        private static string apiUrl = HttpHelpers.ApiUrl + "Department/Customer/";
        /// <summary>
        /// Posts the username, mobile and token to the PasswordRecoveryAsync endpoint. Failures,
        /// whether reported by the call or thrown, are merged into the returned result rather than
        /// thrown to the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>> PasswordRecover(Guid tokenGuid, string username, string mobile)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>();
            try
            {
                var item = new PasswordRecoveryModel()
                {
                    Mobile = mobile,
                    Username = username,
                    Token = tokenGuid
                };
                var api = await HttpHelpers.PostToApi<CusTmpCmtRsp, PasswordRecoveryModel>(item, apiUrl + "PasswordRecoveryAsync/");
                // The call's outcome is merged first, so a failed call returns before
                // api.value.Data is read.
                ret.AddReturnedValue(api);
                if (ret.HasError)
                {
                    return ret;
                }

                ret.value = api.value.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        private short _ID_Group;
        /// <summary>
        /// Reads as 1000 when the stored id is not positive and GroupGuid is empty. For example, 0
        /// with Guid.Empty gives 1000, while 0 with a non-empty GroupGuid gives 0.
        /// </summary>
        public short IdGroup
        {
            get
            {
                if (_ID_Group <= 0 && GroupGuid == Guid.Empty)
                {
                    //تنها خریدندگان نقدی گروه و عنوان نخواهند داشت
                    return 1000;
                }
                return _ID_Group;
            }
            set
            {
                _ID_Group = value;
            }
        }

        public short Title { get; set; }
        /// <summary>
        /// Text fields start as empty strings, but their plain setters still accept null.
        /// </summary>
        public string Name { get; set; } = "";
        public string Family { get; set; } = "";
        public string Tel1 { get; set; } = "";
        public string Tel2 { get; set; } = "";
        public string Fax { get; set; } = "";
        public string Mob1 { get; set; } = "";
        public string Mob2 { get; set; } = "";
        public string Address1 { get; set; } = "";
        public string Address2 { get; set; } = "";
        public string Description { get; set; } = "";
        public string Zip { get; set; } = "";
        /// <summary>
        /// DefaultValue only informs serializers and designers; the initializer is what actually
        /// starts the value at true.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public string EghtesadiNo { get; set; } = "";
        public string CodeMeli { get; set; } = "";
        public string Company { get; set; } = "";
        public string Job { get; set; } = "";
        public decimal EtebarCheck { get; set; }
        public decimal Etebar { get; set; }
        /// <summary>
        /// Single backing store shared by LongCode and the obsolete Code text view.
        /// </summary>
        private long _code;
        public long LongCode { get => _code; set => _code = value; }

        /// <summary>
        /// Text view over the same value as LongCode. The getter gives "0" when no code is stored,
        /// and the setter stores whatever ParseToLong returns for the text.
        /// </summary>
        [Obsolete("Use LongCode")]
        public string Code
        {
            get
            {
                return _code.ToString();
            }
            set
            {
                _code = Utilities.ParseToLong(value);
            }
        }

        /// <summary>
        /// Starts at DateTime.MaxValue as an unset marker.
        /// </summary>
        private DateTime date = DateTime.MaxValue;
        public DateTime Date
        {
            get
            {
                // A stored year later than the current one reads as the current time. So an unset
                // MaxValue (year 9999) reads as DateTime.Now, while the field itself still holds
                // 9999.
                if (date.Year > DateTime.Now.Year)
                    return DateTime.Now;
                return date;
            }
            set => date = value;
        }

        private string picFace = "";
        public string PicFace
        {
            get
            {
                // Values that start with a fixed avatar URL prefix read back as empty, but the
                // stored text is kept. The setter turns null into empty, so StartsWith here never
                // sees null.
                if (picFace.StartsWith("https://secure.gravatar.com"))
                    return "";
                else return picFace;
            }
            set
            {
                picFace = value ?? "";
            }
        }
        private string picSign = "";
        public string PicSign
        {
            get
            {
                // Same masking rule as PicFace.
                if (picSign.StartsWith("https://secure.gravatar.com"))
                    return "";
                else return picSign;
            }
            set
            {
                picSign = value ?? "";
            }
        }

        /// <summary>
        /// Hashes the current Password, passing this customer's Guid text as the second argument,
        /// so the result changes when either of them changes.
        /// </summary>
        public string GetSafePassword()
        {
            return Utilities.CalcSafeHashBase64(this.Password, this.Guid.ToString());
        }
        public string Password { get; set; } = "";
        public string User { get; set; } = "";
        public EnPriceType DefPrice { get; set; }

        public bool IsBazaryab { get; set; }
        public bool IsSupervisor { get; set; }
        public bool IsEtebari { get; set; }
        public int SupervisorId { get; set; }
        public string RSTR1 { get; set; } = "";
        public string RSTR2 { get; set; } = "";
        public string RSTR3 { get; set; } = "";
        public string RSTR4 { get; set; } = "";
        public string RSTR5 { get; set; } = "";
        public string RSTR6 { get; set; } = "";
        public string RSTR7 { get; set; } = "";
        public string RSTR8 { get; set; } = "";
        /// <summary>
        /// Alias of Email with no storage of its own. Unlike the other RSTR fields it starts as
        /// null, because Email has no initializer.
        /// </summary>
        public string RSTR9 { get => Email; set => Email = value; }
        public string RSTR10 { get; set; } = "";
        public string RT1 { get; set; } = "";
        public string RT2 { get; set; } = "";
        public string RT3 { get; set; } = "";
        public string RT4 { get; set; } = "";
        public string RT5 { get; set; } = "";
        public string RT6 { get; set; } = "";
        public string RT7 { get; set; } = "";
        public string RT8 { get; set; } = "";
        public string RT9 { get; set; } = "";
        public string RT10 { get; set; } = "";
        public DateTime? Rdate1 { get; set; }
        public DateTime? RDate2 { get; set; }
        public DateTime? RDate3 { get; set; }
        public DateTime? Rdate4 { get; set; }
        public DateTime? RDate5 { get; set; }
        /// <summary>
        /// Each new instance gets a fresh Guid; MapAsync overwrites it with the source's Guid.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Location { get; set; } = "";
        public bool Special { get; set; }
        public CustomerType CustType { get; set; }
        public int TafsilId { get; set; }
        public short TafsilLevel { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid TitleGuid { get; set; }
        public Guid VisitorGuid { get; set; }
        public float BPercent { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime ResetTime { get; set; }
        public bool InPlacePayment { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// The delivery fields are skipped by Newtonsoft serialization.
        /// </summary>
        [JsonIgnore]
        public DateTime? DeliveryDate { get; set; }
        [JsonIgnore]
        public int DeliveryId { get; set; }
        [JsonIgnore]
        public string DeliveryMessage { get; set; } = "";
        [JsonIgnore]
        public string DeliveryShortMessage { get; set; } = "";
        [JsonIgnore]
        public string HostRefrenced { get; set; } = "";
        /// <summary>
        /// Async Func events that DataReceived awaits through Utilities.RaiseEvent, each with the
        /// connection's cancellation token.
        /// </summary>
        public event Func<object, CustomerReadEventArgs, Task> OnReadRequest;
        public event Func<object, ConnectionEventArgs<WebCus>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<Guid>, Task> OnDeleteRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnDeleteResponse;
        public event Func<object, ConnectionEventArgs<WebCus>, Task> OnSaveRequest;
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;
        public event Func<object, ConnectionEventArgs<WebCus>, Task> OnSync;
        public event Func<object, CustomerTempResponseEventArgs, Task> OnTempCommitResponse;
        public event Func<object, CustomerCommitRequestEventArgs, Task> OnTempCommitRequest;
        public event Func<object, CustomerTempSaveRequestEventArgs, Task> OnTempSaveRequest;
        public event Func<object, CustomerTempResponseEventArgs, Task> OnTempSaveResponse;
        public event Func<object, CustomerPasswordRecoveryRequestEventArgs, Task> OnPasswordRecoveryRequest;
        public event Func<object, CustomerPasswordRecoveryResponseEventArgs, Task> OnPasswordRecoveryResponse;

        /// <summary>
        /// Joins Name and Family with a space, or returns Family alone when Name is null or empty.
        /// The setter discards its value, so assigning FullName, as MapAsync does, has no effect.
        /// </summary>
        public string FullName
        {
            get
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    return this.Name + " " + this.Family;
                }

                return this.Family;
            }
            set
            {

            }
        }

        /// <summary>
        /// Casts the action code to CustomerActions and returns the member name. A code with no
        /// defined member gives its digits from Enum.ToString; for example, an undefined 999 gives
        /// "999".
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            try
            {
                CustomerActions pack = (CustomerActions)action;
                return pack.ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
        /// <summary>
        /// Same cast as the enum-name method, but returns the display text that
        /// Utilities.GetDisplay gives for the member.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            try
            {
                CustomerActions pack = (CustomerActions)action;
                return Utilities.GetDisplay(pack);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Builds one read-request packet with no contents. Args[0] holds the action code and
        /// Args[1] the serialized CustomerReadEventArgs carrying the modified time, which
        /// DataReceived reads back from Args[1]. If building fails, the error is logged and null is
        /// returned.
        /// </summary>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            using var mon = new JaegerMonitor(nameof(GenerateReadRequest));
            try
            {
                var args = new List<string>();
                args.Add(((short)CustomerActions.ReadRequest).ToString());
                var a = new CustomerReadEventArgs
                {
                    Modified = modified
                };
                args.Add(a.ToString());
                // A fresh Guid goes into every packet, so two calls with the same time still yield
                // packets with different Guids.
                var p = new Packet(PacketType.Customer, (short)CustomerActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid());
                return p;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Splits the customers into packets through Utilities.GeneratePackets under the given
        /// partition and passes isSync on. On receipt, DataReceived branches on the packet's
        /// IsSynced flag.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebCus> customers, int partition, bool isSync = false)
        {
            // A null or empty list throws here, before the try, so the caller gets the
            // NullReferenceException instead of a null result. Count() can enumerate a lazy
            // sequence, and GeneratePackets enumerates it again.
            if (customers == null || customers.Count() == 0) throw new NullReferenceException();
            using var mon = new JaegerMonitor(nameof(GenerateReadResponse));
            try
            {

                if (customers == null || customers.Count() == 0) throw new NullReferenceException();
                return Utilities.GeneratePackets(customers, PacketType.Customer,
                    (short)CustomerActions.ReadResponse, partitionId: partition, isSync: isSync);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Delete by key: packs only the Guids, with reset set. A null or empty list throws to the
        /// caller.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<Guid> customers, int partition)
        {
            using var mon = new JaegerMonitor(nameof(GenerateDeleteRequest));
            if (customers == null || customers.Count() == 0) throw new NullReferenceException();
            try
            {
                return Utilities.GeneratePackets(customers, PacketType.Customer,
                    (short)CustomerActions.DeleteRequest, partitionId: partition, reset: true);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Same delete action as the Guid overload, but packs whole customer objects.
        /// </summary>
        public static List<Packet> GenerateDeleteRequest(IEnumerable<WebCus> customers, int partition)
        {
            using var mon = new JaegerMonitor(nameof(GenerateDeleteRequest));
            if (customers == null || customers.Count() == 0) throw new NullReferenceException();
            try
            {
                return Utilities.GeneratePackets(customers, PacketType.Customer,
                    (short)CustomerActions.DeleteRequest, partitionId: partition, reset: true);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Checks every customer before packing them. argsInfo is a debug summary of Guid/Name
        /// pairs that is passed along with the packets.
        /// </summary>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebCus> customers, int partitionId = 0)
        {
            using var mon = new JaegerMonitor(nameof(GenerateSaveRequest));
            if (customers == null || customers.Count() == 0) throw new NullReferenceException("List is null or empty!");
            // CheckValidations throws ArgumentException at the first customer with an empty
            // Family. Because this line sits outside the try, that exception reaches the caller
            // instead of becoming a null result.
            if (customers != null && customers.Any(p => !p.CheckValidations())) throw new NullReferenceException("list contains customer than revoke validations");
            try
            {
                var argsInfo = Utilities.GenerateDebugDescription(customers.Select(p => $"{p.Guid}/{p.Name}"));
                return Utilities.GeneratePackets(customers, PacketType.Customer,
                    (short)CustomerActions.SaveRequest,
                    partitionId: partitionId, argsInfo: argsInfo);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Returns true or throws. The only rule checked is that Family is not empty.
        /// </summary>
        bool CheckValidations()
        {
            if (string.IsNullOrEmpty(Family)) throw new ArgumentException("family is empty!");
            return true;
        }
        /// <summary>
        /// Unlike the other list builders, this one checks for an empty list inside the try. A null
        /// or empty list is therefore logged and null is returned, rather than an exception
        /// reaching the caller.
        /// </summary>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using var mon = new JaegerMonitor(nameof(GenerateSaveResponse));
            try
            {
                if (responses == null || responses.Count() == 0)
                {
                    throw new NullReferenceException();
                }
                // The debug text lists each response's Guid, save status and message.
                var argsInfo = Utilities.GenerateDebugDescription(responses.Select(p => $"Guid:{p.Guid}/Success:{p.SaveResultStatus}/{p.Message}"));
                return Utilities.GeneratePackets(responses, PacketType.Customer,
                    (short)CustomerActions.SaveResponse,
                    argsInfo: argsInfo);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Packs the customers with the Reset action and reset set. DataReceived takes no action
        /// when it receives a Reset packet.
        /// </summary>
        public static List<Packet> GenerateReset(IEnumerable<WebCus> customers)
        {
            using var mon = new JaegerMonitor(nameof(GenerateReset));
            if (customers == null || customers.Count() == 0) throw new NullReferenceException();
            try
            {
                if (customers == null || customers.Count() == 0)
                {
                    throw new NullReferenceException();
                }
                return customers == null ? null : Utilities.GeneratePackets(customers, PacketType.Customer,
                    (short)CustomerActions.Reset, reset: true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Single packet carrying the customer Guid and SMS code in Args[1]. The CommitRequest case
        /// of DataReceived parses them and raises OnTempCommitRequest.
        /// </summary>
        public static Packet GenerateCommitRequest(Guid guid, string SmsCode)
        {
            using var mon = new JaegerMonitor(nameof(GenerateCommitRequest));
            try
            {
                var args = new List<string>();
                args.Add(((short)CustomerActions.CommitRequest).ToString());
                var a = new CustomerCommitRequestEventArgs
                {
                    Guid = guid,
                    SmsCode = SmsCode
                };
                args.Add(a.ToString());
                var p = new Packet(PacketType.Customer, (short)CustomerActions.CommitRequest, null, args.ToArray(), 0, 1, Guid.NewGuid());
                return p;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Wraps the commit status in CustomerTempResponseEventArgs as part 0 of 1, with an empty
        /// reference id. The receiver parses Args[1] and raises OnTempCommitResponse.
        /// </summary>
        public static Packet GenerateCommitResponse(CusTmpCmtRsp status, Guid RequestedCusGuid)
        {
            using var mon = new JaegerMonitor(nameof(GenerateCommitResponse));
            try
            {
                var args = new List<string>();
                args.Add(((short)CustomerActions.CommitResponse).ToString());
                var a = new CustomerTempResponseEventArgs()
                {
                    Part = 0,
                    TotalParts = 1,
                    PacketReferenceId = Guid.Empty,
                    CustomerSaveResponse = new CustomerSaveResponse()
                    {
                        Status = status
                    },
                    RequestedCustomerGuid = RequestedCusGuid
                };
                args.Add(a.ToString());
                var p = new Packet(PacketType.Customer, (short)CustomerActions.CommitResponse, null, args.ToArray(), 0, 1, Guid.NewGuid());
                return p;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// This guard is outside the try. A null customer, or one with an empty Guid, throws
        /// ArgumentException with only the client ip in its message.
        /// </summary>
        public static Packet GenerateTempSaveRequest(WebCus customer, string ip)
        {
            if (customer == null || customer.Guid == Guid.Empty) throw new ArgumentException($"ip:{ip}" + ",");
            using var mon = new JaegerMonitor(nameof(GenerateTempSaveRequest));
            try
            {

                var args = new List<string>();
                args.Add(((short)CustomerActions.TempSaveRequest).ToString());
                var a = new CustomerTempSaveRequestEventArgs()
                {
                    PacketReferenceId = Guid.Empty,
                    ClientIp = ip
                };
                args.Add(a.ToString());
                // The customer is serialized into the packet contents, and the TempSaveRequest
                // case in DataReceived reads it back into TempCustomer; Args[1] carries only the
                // ip and reference id.
                var p = new Packet(PacketType.Customer, (short)CustomerActions.TempSaveRequest, Json.ToBytesJson(customer), args.ToArray(), 0, 1, Guid.NewGuid());
                return p;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// code and lineNumber default to empty and go into the CustomerSaveResponse as
        /// VerificationCode and LineNumber.
        /// </summary>
        public static Packet GenerateTempSaveResponse(CusTmpCmtRsp status, Guid RequestedCusGuid, string code = "", string lineNumber = "")
        {
            using var mon = new JaegerMonitor(nameof(GenerateTempSaveResponse));
            try
            {
                var args = new List<string>();
                args.Add(((short)CustomerActions.TempSaveResponse).ToString());
                var a = new CustomerSaveResponse()
                {
                    LineNumber = lineNumber,
                    Status = status,
                    VerificationCode = code
                };
                // Part and TotalParts are left at their defaults here, unlike in
                // GenerateCommitResponse, which sets them explicitly.
                var b = new CustomerTempResponseEventArgs
                {
                    PacketReferenceId = Guid.Empty,
                    CustomerSaveResponse = a,
                    RequestedCustomerGuid = RequestedCusGuid
                };
                args.Add(b.ToString());
                var p = new Packet(PacketType.Customer, (short)CustomerActions.TempSaveResponse, null, args.ToArray(), 0, 1, Guid.NewGuid());
                return p;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Posts a temp-save model to SaveTempAsync. Unlike PasswordRecover and Commit, it returns
        /// the whole WebResponse rather than only its Data. HTTP failures and other exceptions are
        /// handled alike: logged and merged into the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebResponse<CustomerSaveResponse>>> PostToApi(CustomerTempSaveModel item)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<CustomerSaveResponse>>();
            try
            {
                var api = await HttpHelpers.PostToApi<CustomerSaveResponse, CustomerTempSaveModel>(item, apiUrl + "SaveTempAsync/");
                ret.AddReturnedValue(api);
                if (ret.HasError)
                {
                    return ret;
                }
                ret.value = api.value;
            }
            catch (HttpRequestException ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);

            }
            return ret;
        }

        /// <summary>
        /// Commits this customer's pending save with a GET whose path holds this instance's Guid
        /// and the SMS code as given. The token cancels the call, and a cancellation exception is
        /// caught like any other and merged into the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>> Commit(string smsCode, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>();
            try
            {
                var api = await HttpHelpers.GetFromApi<CusTmpCmtRsp>(apiUrl + $"SaveCommitAsync/{Guid}/{smsCode}", token);
                ret.AddReturnedValue(api);
                if (ret.HasError)
                {
                    return ret;
                }

                ret.value = api.value.Data;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Runtime flag only: excluded from both XML and JSON, set by Dispose and copied by
        /// MapAsync.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Unlike most builders here, errors are logged and then rethrown rather than turned into a
        /// null result.
        /// </summary>
        public static Packet GeneratePasswordRecoveryRequest(string username, string mobileNumber)
        {
            using var mon = new JaegerMonitor(nameof(GeneratePasswordRecoveryRequest));
            try
            {
                var args = new List<string>();
                args.Add(((short)CustomerActions.PasswordRecoveryRequest).ToString());
                var a = new CustomerPasswordRecoveryRequestEventArgs()
                {
                    MobileNumber = mobileNumber,
                    UserName = username
                };
                args.Add(a.ToString());
                var p = new Packet(PacketType.Customer, (short)CustomerActions.PasswordRecoveryRequest, null, args.ToArray(), 0, 1, Guid.NewGuid());
                return p;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Carries a success flag and a message in Args[1]; like the recovery request, it rethrows
        /// after logging.
        /// </summary>
        public static Packet GeneratePasswordRecoveryResponse(bool success, string message)
        {
            using var mon = new JaegerMonitor(nameof(GeneratePasswordRecoveryResponse));
            try
            {
                var args = new List<string>();
                args.Add(((short)CustomerActions.PasswordRecoveryResponse).ToString());
                var a = new CustomerPasswordRecoveryResponseEventArgs()
                {
                    Success = success,
                    Message = message
                };
                args.Add(a.ToString());
                var p = new Packet(PacketType.Customer, (short)CustomerActions.PasswordRecoveryResponse, null, args.ToArray(), 0, 1, Guid.NewGuid());
                return p;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Looks up customers by a number through a fixed external CRM endpoint. It returns null
        /// both when the API reports an error and when an exception is thrown, so a null result
        /// stands for failure, not for zero matches.
        /// </summary>
        public static async Task<List<WebCus>> GetByNumberAsync(long number, CancellationToken token)
        {
            try
            {
                var api = await HttpHelpers.GetFromApi<List<WebCus>>($"http://crm.customers.example/api/Customer/List/{number}", token);
                if (!api.HasError)
                {
                    return api.value.Data;
                }
                return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Number:{number}");
                return null;
            }
        }

        /// <summary>
        /// Entry point for an incoming customer packet. It dispatches on PacketActions and awaits
        /// the matching event with the connection's cancellation token. Cancellation outside the
        /// per-case handlers propagates to the caller; any other exception, including an unknown
        /// action or unreadable Args[1] text, is logged and swallowed.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            using var mon = new JaegerMonitor(nameof(DataReceived));
            // A null packet is tagged -1 here and then fails at the switch; the general catch logs
            // that failure.
            mon.SetTag("packetAction", pack?.PacketActions ?? -1);
            try
            {
                // A missing connection ends processing silently, before any event is raised.
                if (connection == null) return;
                connection?.cancellationToken.ThrowIfCancellationRequested();

                switch ((CustomerActions)pack.PacketActions)
                {
                    case CustomerActions.SaveResponse:
                        var sr = new SaveResponseEventArgs(pack, connectionUniqueId, connection);
                        // SaveResponse args are built from the whole packet rather than parsed
                        // from Args[1].
                        await Utilities.RaiseEvent(OnSaveResponse, this, sr, connection.cancellationToken, 60);
                        break;

                    case CustomerActions.ReadRequest:
                        // Request-style args are rebuilt from the JSON in Args[1]. They then get
                        // the connection id and connection, so handlers can reply on the same
                        // connection.
                        var arg = Json.FromJson<CustomerReadEventArgs>(pack.Args[1]);
                        arg.ConnectionUniqueId = connectionUniqueId;
                        arg.Connection = connection;
                        await Utilities.RaiseEvent(OnReadRequest, this, arg, connection.cancellationToken, 60);
                        break;
                    case CustomerActions.ReadResponse:
                        // IsSynced chooses between OnSync and OnReadResponse. A handler failure is
                        // logged inside this case, so even a cancellation thrown by the handler
                        // does not reach the outer rethrow.
                        var rr = new ConnectionEventArgs<WebCus>(pack, connectionUniqueId, connection);
                        try
                        {
                            if (pack.IsSynced)
                            {
                                await Utilities.RaiseEvent(OnSync, this, rr, connection.cancellationToken, 60);
                            }
                            else
                            {
                                await Utilities.RaiseEvent(OnReadResponse, this, rr, connection.cancellationToken, 60);
                            }
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                        }
                        break;
                    // Reset packets are accepted and ignored.
                    case CustomerActions.Reset:
                        break;
                    case CustomerActions.DeleteRequest:
                        // Delete requests are skipped when no handler is attached. Handler errors,
                        // cancellation included, are logged inside this case.
                        if (OnDeleteRequest != null)
                        {
                            var rrd = new ConnectionEventArgs<Guid>(pack, connectionUniqueId, connection);
                            try
                            {
                                await Utilities.RaiseEvent(OnDeleteRequest, this, rrd, connection.cancellationToken, 60);
                            }
                            catch (Exception ex)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(ex);
                            }
                        }
                        break;
                    case CustomerActions.SaveRequest:
                        {
                            var r = new ConnectionEventArgs<WebCus>(pack, connectionUniqueId, connection);
                            await Utilities.RaiseEvent(OnSaveRequest, this, r, connection.cancellationToken, 60);
                        }
                        break;
                    case CustomerActions.CommitRequest:
                        {
                            var t = Json.FromJson<CustomerCommitRequestEventArgs>(pack.Args[1]);
                            t.ConnectionUniqueId = connectionUniqueId;
                            t.Connection = connection;
                            await Utilities.RaiseEvent(OnTempCommitRequest, this, t, connection.cancellationToken, 60);
                        }
                        break;
                    case CustomerActions.CommitResponse:
                        {
                            var t = Json.FromJson<CustomerTempResponseEventArgs>(pack.Args[1]);
                            t.ConnectionUniqueId = connectionUniqueId;
                            t.Connection = connection;
                            await Utilities.RaiseEvent(OnTempCommitResponse, this, t, connection.cancellationToken, 60);
                        }
                        break;
                    case CustomerActions.TempSaveRequest:
                        {
                            var t = Json.FromJson<CustomerTempSaveRequestEventArgs>(pack.Args[1]);
                            // The customer comes from the packet contents, matching how
                            // GenerateTempSaveRequest fills them.
                            t.TempCustomer = Json.FromJson<WebCus>(pack.PacketContents, true);
                            t.ConnectionUniqueId = connectionUniqueId;
                            t.Connection = connection;
                            await Utilities.RaiseEvent(OnTempSaveRequest, this, t, connection.cancellationToken, 60);
                        }
                        break;
                    case CustomerActions.PasswordRecoveryRequest:
                        {
                            var t = Json.FromJson<CustomerPasswordRecoveryRequestEventArgs>(pack.Args[1]);
                            t.ConnectionUniqueId = connectionUniqueId;
                            t.Connection = connection;
                            await Utilities.RaiseEvent(OnPasswordRecoveryRequest, this, t, connection.cancellationToken, 60);
                        }
                        break;
                    case CustomerActions.PasswordRecoveryResponse:
                        {
                            var t = Json.FromJson<CustomerPasswordRecoveryResponseEventArgs>(pack.Args[1]);
                            t.ConnectionUniqueId = connectionUniqueId;
                            t.Connection = connection;
                            await Utilities.RaiseEvent(OnPasswordRecoveryResponse, this, t, connection.cancellationToken, 60);
                        }
                        break;
                    case CustomerActions.TempSaveResponse:
                        {
                            var t = Json.FromJson<CustomerTempResponseEventArgs>(pack.Args[1]);
                            t.ConnectionUniqueId = connectionUniqueId;
                            t.Connection = connection;
                            await Utilities.RaiseEvent(OnTempSaveResponse, this, t, connection.cancellationToken, 60);
                        }
                        break;
                    // An unknown code throws with the action value and the packet text, and the
                    // outer catch logs it.
                    default: throw new Exception($"pack.PacketActions:{pack.PacketActions}//{pack.ToString(false)}");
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
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Idempotent: the flag is set before anything is cleared, so a second call returns at
        /// once. Clearing the listed events drops this instance's references to their subscribers.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                if (OnReadRequest != null) OnReadRequest = null;
                if (OnReadResponse != null) OnReadResponse = null;
                if (OnSaveRequest != null) OnSaveRequest = null;
                if (OnSaveResponse != null) OnSaveResponse = null;
                if (OnSync != null) OnSync = null;
                if (OnDeleteRequest != null) OnDeleteRequest = null;
                if (OnDeleteResponse != null) OnDeleteResponse = null;
                if (OnPasswordRecoveryRequest != null) OnPasswordRecoveryRequest = null;
                if (OnPasswordRecoveryResponse != null) OnPasswordRecoveryResponse = null;
                if (OnTempSaveResponse != null) OnTempSaveResponse = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public Guid TafsilGroupGuid { get; set; }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount,
            string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies source onto destination, creating a new WebCus when destination is null, and
        /// returns it; a null source returns null. On error, the exception is logged and the partly
        /// filled destination is still returned.
        /// </summary>
        public async Task<WebCus> MapAsync(string contextGuid, WebCus source, WebCus destination = null, string tranName="", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new();
                }
                // Numbers is assigned first, and its setter writes all fifteen phone slots from
                // the filtered list. The direct Tel1 to RT10 copies below then overwrite every one
                // of them, so the final slots match the source text exactly.
                destination.Numbers = await new WebTafsilNumbers().MapListAsync(contextGuid, source?.Numbers, new List<WebTafsilNumbers>(), "");
                destination.Email = source.Email;
                destination.Id = source.Id;
                destination.IdPath = source.IdPath;
                destination.Name = source.Name;
                destination.Family = source.Family;
                destination.SupervisorGuid = source.SupervisorGuid;
                destination.Tel1 = source.Tel1;
                destination.Tel2 = source.Tel2;
                destination.Fax = source.Fax;
                destination.VisitorId = source.VisitorId;
                destination.Mob1 = source.Mob1;
                destination.Mob2 = source.Mob2;
                destination.Address1 = source.Address1;
                destination.Address2 = source.Address2;
                destination.Description = source.Description;
                destination.Zip = source.Zip;
                destination.Account = source.Account;
                destination.Tell1 = source.Tell1;
                destination.Status = source.Status;
                destination.Id = source.Id;
                destination.Title = source.Title;
                destination.EtebarCheck = source.EtebarCheck;
                destination.EghtesadiNo = source.EghtesadiNo;
                destination.CodeMeli = source.CodeMeli;
                destination.Company = source.Company;
                destination.Job = source.Job;
                destination.Etebar = source.Etebar;
                // Code and LongCode write the same backing field, so the LongCode copy is the
                // value that stands.
                destination.Code = source.Code;
                destination.LongCode = source.LongCode;
                // Date is read through its getter, so an unset source (MaxValue) arrives as the
                // current time and is stored that way.
                destination.Date = source.Date;
                // PicFace and PicSign are read through their masking getters, so an
                // avatar-prefixed value on the source becomes empty on the destination.
                destination.PicFace = source.PicFace;
                destination.PicSign = source.PicSign;
                destination.Password = source.Password;
                destination.User = source.User;
                destination.DefPrice = source.DefPrice;
                destination.IsBazaryab = source.IsBazaryab;
                destination.IsSupervisor = source.IsSupervisor;
                destination.IsEtebari = source.IsEtebari;
                destination.SupervisorId = source.SupervisorId;
                destination.RSTR1 = source.RSTR1;
                destination.RSTR2 = source.RSTR2;
                destination.RSTR3 = source.RSTR3;
                destination.RSTR4 = source.RSTR4;
                destination.RSTR5 = source.RSTR5;
                destination.RSTR6 = source.RSTR6;
                destination.RSTR7 = source.RSTR7;
                destination.RSTR8 = source.RSTR8;
                // RSTR9 is not copied by name; it aliases Email, which is copied above.
                destination.RSTR10 = source.RSTR10;
                destination.RT1 = source.RT1;
                destination.RT2 = source.RT2;
                destination.RT3 = source.RT3;
                destination.RT4 = source.RT4;
                destination.RT5 = source.RT5;
                destination.RT6 = source.RT6;
                destination.RT7 = source.RT7;
                destination.RT8 = source.RT8;
                destination.RT9 = source.RT9;
                destination.RT10 = source.RT10;
                destination.Rdate1 = source.Rdate1;
                destination.RDate2 = source.RDate2;
                destination.RDate3 = source.RDate3;
                destination.Rdate4 = source.Rdate4;
                destination.RDate5 = source.RDate5;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Location = source.Location;
                destination.Special = source.Special;
                destination.CustType = source.CustType;
                destination.TafsilId = source.TafsilId;
                destination.TafsilLevel = source.TafsilLevel;
                destination.GroupGuid = source.GroupGuid;
                destination.TitleGuid = source.TitleGuid;
                destination.VisitorGuid = source.VisitorGuid;
                destination.BPercent = source.BPercent;
                destination.ServerStatus = source.ServerStatus;
                destination.ResetTime = source.ResetTime;
                destination.InPlacePayment = source.InPlacePayment;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.FullName = source.FullName;
                // IsDisposed is copied, so mapping from a disposed instance yields a destination
                // whose Dispose returns at once.
                destination.IsDisposed = source.IsDisposed;


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// Delegates list mapping to MapperUtilities, with this instance as the item mapper; the
        /// token is not passed on.
        /// </summary>
        public Task<List<WebCus>> MapListAsync(string contextGuid,
            IEnumerable<WebCus> source, List<WebCus> destination = null, string tranName="", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            throw new NotImplementedException();
        }
    }
}
