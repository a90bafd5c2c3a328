/*
 * Wraps a receivable cheque, a payable cheque, or one of two installment kinds as a single report
 * row. The row exposes shared display fields, a status, and the operations allowed in that status.
 * GetAllAsync fetches each requested kind through its own business class and narrows the results
 * by source, dates, search text and price. It wraps each record through a private constructor
 * (AghsatM through GetFactoryAsync), then passes the list through ApplyAccessAsync, which filters
 * by the current cashier's user rights. Actions gives the UI one entry per allowed operation. Each
 * entry holds a private handler that builds a config from the row's Guid and the event args and
 * calls the matching cheque operation business. On success the handler raises OnChangeChequeStatus
 * on the instance ClsCache keeps for the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.EventArguments;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Filters.Khazane;
using Serilog;

// ReSharper disable once CheckNamespace
namespace EntityCache.Business.Accounting.Cheque
{
    /// <summary>
    /// At most one of the four source fields is set, because each private constructor assigns
    /// exactly one and the fields are readonly. Type, StatusOrdinal, StatusStr, Actions and
    /// GetUiDescriptionAsync all branch on which field is set. The internal constructor sets only
    /// ContextGuid, which leaves every source field null.
    /// </summary>
    public class BedehiTalabReportBusiness : IHasContext 
    {
        #region Fields
        /// <summary>
        /// The source fields are readonly and assigned only in constructors, so a row never changes
        /// kind after it is created. Type tests them in this declaration order.
        /// </summary>
        public readonly ReceptionCheckReportBusiness ChequeM;
        public readonly EntityCache.Business.PardakhtCheckShReportBusiness ChequeSh;
        public readonly AghsatMBusiness AghsatM;
        public readonly AghsatShBusiness AghsatSh;
        #endregion

        #region Properties

        /// <summary>
        /// Copied from the wrapped record's Guid. Every operation handler sends it as ChequeGuid,
        /// so it must stay the cheque's own key.
        /// </summary>
        public Guid Guid { get; set; }


        /// <summary>
        /// Sort key for UI binding: payable cheques 1, AghsatSh 2, receivable cheques 3, AghsatM 4.
        /// The value 5 appears only when Type yields a value outside these four cases.
        /// </summary>
        public short PriorityForUiBinding
        {
            get
            {

                // Type is recomputed on each read here. The order of the numbers does not follow
                // the order of the enum cases.
                switch (Type)
                {

                    case EnBedehiTalabType.CheckM:
                        return 3;
                    case EnBedehiTalabType.CheckSh:
                        return 1;
                    case EnBedehiTalabType.AghsatM:
                        return 4;
                    case EnBedehiTalabType.AghsatSh:
                        return 2;
                    default:
                        return 5;
                }
            }
        }
        /// <summary>
        /// Derives the kind from whichever source field is non-null, tested in the order ChequeM,
        /// ChequeSh, AghsatM, AghsatSh. If none is set, the exception is logged and the enum's zero
        /// value comes back, so an empty row reports whatever kind has that value.
        /// </summary>
        public EnBedehiTalabType Type
        {
            get
            {
                try
                {
                    if (ChequeM!=null)
                        return EnBedehiTalabType.CheckM;
                    if (ChequeSh != null)
                        return EnBedehiTalabType.CheckSh;
                    if (AghsatM != null)
                        return EnBedehiTalabType.AghsatM;
                    if (AghsatSh != null)
                        return EnBedehiTalabType.AghsatSh;
                    // Reached only by a row built with the internal constructor, or one whose
                    // private constructor was given null. The catch below absorbs this exception
                    // instead of letting it reach the caller.
                    throw new InvalidOperationException("type sould not be detected!");
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }

                return default;

            }
        }

        public string TypeName => PacketParser.Utilities.GetDisplay(Type);
        /// <summary>
        /// For installment rows this holds the installment's Description rather than a bank name.
        /// The search filter in GetAllAsync matches against it for every kind.
        /// </summary>
        public string BankName { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// Cheques delegate to their own StatusOrdinal, and both installment kinds always report 1.
        /// Any failure, including an unrecognised Type, is logged and reported as 0, so 0 never
        /// comes from a real status here.
        /// </summary>
        public short StatusOrdinal
        {
            get
            {
                try
                {
                    switch (Type)
                    {

                        case EnBedehiTalabType.CheckM:
                            return ChequeM.StatusOrdinal();
                        case EnBedehiTalabType.CheckSh:
                            return ChequeSh.StatusOrdinal();
                        case EnBedehiTalabType.AghsatM:
                            // The installment kinds carry no ordinal of their own, so both share
                            // the fixed value 1.
                            return 1;
                        case EnBedehiTalabType.AghsatSh:
                            return 1;
                        default:
                            throw new ArgumentOutOfRangeException($"Type({Type}) is not valid! for StatusStr.");
                    }

                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                return 0;
            }
        }
        /// <summary>
        /// Each kind supplies its own status text: StatusForDisplay for receivable cheques and
        /// StatusName for the other three. On failure the getter logs and yields null, so any
        /// binding that reads it must tolerate null.
        /// </summary>
        public string StatusStr
        {
            get
            {

                try
                {
                    switch (Type)
                    {
                        case EnBedehiTalabType.CheckM:
                            return ChequeM.StatusForDisplay;
                        case EnBedehiTalabType.CheckSh:
                            return ChequeSh.StatusName;
                        case EnBedehiTalabType.AghsatM:
                            return AghsatM.StatusName;
                        case EnBedehiTalabType.AghsatSh:
                            return AghsatSh.StatusName;
                        default:
                            throw new ArgumentOutOfRangeException($"Type({Type}) is not valid! for StatusStr.");
                    }

                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
                return null;


            }
        }

        /// <summary>
        /// Due date taken from each source: Date for receivable cheques, DateSaresid for payable
        /// cheques and DateSarResid for installments. DateSh is computed from it on every read
        /// through Calendar.MiladiToShamsi.
        /// </summary>
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        /// <summary>
        /// Holds the cheque number for cheques, or the source's Id2/ID2 value as text for
        /// installments. The search filter lowercases it before matching.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Stays unset when a cheque's TafsilGuid is null. For AghsatM rows it is filled after
        /// construction from the installment's group by GetFactoryAsync.
        /// </summary>
        public Guid TafsilGuid { get; set; }

        public string TafsilName { get; set; }


        /// <summary>
        /// Builds a fresh list on every read, holding the operations allowed for the cheque's
        /// current status. Each BedehiTalabAction binds an operation, its params and a private
        /// handler of this row, so invoking it acts on this row's Guid and ContextGuid. Installment
        /// rows, an unknown status and any exception all give null, so callers must check for null
        /// before use.
        /// </summary>
        public List<BedehiTalabAction> Actions
        {
            get
            {
                try
                {
                    switch (Type)
                    {
                        case EnBedehiTalabType.CheckM:


                            // Receivable cheque states. A status not covered by this switch throws
                            // from the default case, and the outer catch logs it and turns it into
                            // a null result.
                            switch (ChequeM.Status)
                            {
                                // An active receivable cheque offers four actions: BargashtZadan,
                                // BatelKardan, VagozarKardan and NaghdKardan. Only VagozarKardan
                                // and NaghdKardan get BedehiTalabParams built with true and an
                                // account type (CheckVagozar or Khazane); the other two use
                                // default params.
                                case ENUMCheck.Mojod:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,
                                            new BedehiTalabParams(),
                                            BedehiTalabReportBusiness_BargashtZadanEvent),
                                        new BedehiTalabAction(EnChequeOperation.BatelKardan, 
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_BatelKardanEvent),
                                        new BedehiTalabAction(
                                            EnChequeOperation.VagozarKardan,
                                            new BedehiTalabParams(true, HesabType.CheckVagozar),
                                            BedehiTalabReportBusiness_VagozarKardanEvent),
                                        new BedehiTalabAction(
                                            EnChequeOperation.NaghdKardan,
                                            new BedehiTalabParams(true, HesabType.Khazane),
                                            BedehiTalabReportBusiness_NaghdKardanEvent)
                                    };
                                // BargashtiToExtra runs the handler that calls
                                // BargashtiToBeforeStateAsync. OdatBargashti runs the one that
                                // calls OdatBargashtiAsync.
                                case ENUMCheck.bargashti:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtiToExtra,
                                            new BedehiTalabParams(), BedehiTalabReportBusiness_BargashtiToExEvent),
                                        new BedehiTalabAction(EnChequeOperation.OdatBargashti,
                                            new BedehiTalabParams(), BedehiTalabReportBusiness_OdatBargashtiEvent)
                                    };
                                // BargashtZadan appears for Mojod, kharjshode and vagozarshode
                                // receivable cheques and for Zadan payable cheques. Its handler
                                // branches on Type to pick the matching operation business.
                                case ENUMCheck.kharjshode:
                                    // OdatKharjShode is offered only in this state and routes to
                                    // ChequeMOperationBusiness.OdatKharjShodeAsync.
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,
                                            new BedehiTalabParams(), BedehiTalabReportBusiness_BargashtZadanEvent),
                                        new BedehiTalabAction(EnChequeOperation.OdatKharjShode,
                                            new BedehiTalabParams(), BedehiTalabReportBusiness_OdatKharjShodeEvent)
                                    };
                                // VagozarToMojod routes to VagozarToMojodAsync and VosolKardan to
                                // VosolKardanAsync. BargashtZadan uses the shared handler.
                                case ENUMCheck.vagozarshode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.VagozarToMojod,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_VagozarToMojodEvent),
                                        new BedehiTalabAction(EnChequeOperation.VosolKardan,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_VosolKardanEvent),
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_BargashtZadanEvent)
                                    };
                                // The only action here, NaghdToMojod, calls NaghdToMojodAsync.
                                case ENUMCheck.naghdshode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.NaghdToMojod,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_NaghdToMojodEvent)
                                    };
                                // The only action here, BatelToMojod, calls BatelToMojodAsync.
                                case ENUMCheck.batelshode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BatelToMojod,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_BatelToMojodEvent)
                                    };
                                // The only action here, VosolToVagozar, calls VosolToVagozarAsync.
                                case ENUMCheck.vosolshode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.VosolToVagozar,
                                            new BedehiTalabParams(),
                                            BedehiTalabReportBusiness_VosolToVagozarEvent)
                                    };
                                // Operation and handler names differ here. The operation Entezami
                                // runs the handler that calls
                                // ChequeMOperationBusiness.OdatEntezamiAsync, so trace by the
                                // handler, not by the operation name.
                                case ENUMCheck.ResidPishVosul:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.Entezami,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_ReceptionEntezamiOdatEvent)
                                    };
                                // The operation OdatEntezami runs the handler that calls
                                // ChequeMOperationBusiness.OdatEntezamiToMojodAsync.
                                case ENUMCheck.OdatResidPishVosul:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.OdatEntezami,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_ReceptionEntezamiOdatToMojoEvent)
                                    };
                                default:
                                    throw new ArgumentOutOfRangeException(nameof(ChequeM.Status));
                            }

                        case EnBedehiTalabType.CheckSh:

                            // Payable cheque states. GetAllAsync asks for Skip cheques only
                            // outside the Khazane source; in Khazane it asks without a status.
                            switch (ChequeSh.Status)
                            {
                                // A payable cheque in Skip can be declared paid through
                                // ElamPardakhtAsync, bounced, or voided. BargashtZadan and
                                // BatelKardan share their handlers with receivable cheques, and
                                // those handlers branch on Type.
                                case ENCheckSHStatus.Skip:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.ElamPardakht,
                                            new BedehiTalabParams(), BedehiTalabReportBusiness_ElamPardakhtEvent),
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,
                                            new BedehiTalabParams(), BedehiTalabReportBusiness_BargashtZadanEvent),
                                        new BedehiTalabAction(EnChequeOperation.BatelKardan,
                                            new BedehiTalabParams(), BedehiTalabReportBusiness_BatelKardanEvent)
                                    };
                                // PardakhtShodeToPardakhtani routes to
                                // ChequeShOperationBusiness.PardakhtShodeToPardakhtaniAsync.
                                case ENCheckSHStatus.PardakhtShode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.PardakhtShodeToPardakhtani,
                                            new BedehiTalabParams(),
                                            BedehiTalabReportBusiness_PardakhtShodeToPardakhtaniEvent)
                                    };
                                // BatelToPardakhtani runs the handler that calls
                                // EbtalToPardakhtaniAsync.
                                case ENCheckSHStatus.Ebtal:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BatelToPardakhtani,
                                            new BedehiTalabParams(),
                                            BedehiTalabReportBusiness_BatelShodeToPardakhtaniEvent)
                                    };
                                // BargashtiToPardakhtani routes to BargashtiToPardakhtaniAsync.
                                case ENCheckSHStatus.Bargasht_Zadan:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtiToPardakhtani,
                                            new BedehiTalabParams(),
                                            BedehiTalabReportBusiness_BargashtiToPardakhtaniEvent)
                                    };
                                // The status OdatEntezamiToMojod offers the operation
                                // OdatEntezami. Its handler calls
                                // ChequeShOperationBusiness.OdatToPardakhtaniEntezamiAsync.
                                case ENCheckSHStatus.OdatEntezamiToMojod:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.OdatEntezami,
                                            new BedehiTalabParams(), 
                                            BedehiTalabReportBusiness_PardakhtEntezamiOdatToMojodEvent)
                                    };
                                // The status OdatEntezami offers the operation Entezami. Its
                                // handler calls ChequeShOperationBusiness.OdatEntezamiAsync.
                                case ENCheckSHStatus.OdatEntezami:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.Entezami,
                                            new BedehiTalabParams(),
                                            BedehiTalabReportBusiness_PardakhtEntezamiOdatEvent)
                                    };
                                default:
                                    throw new ArgumentOutOfRangeException(nameof(ChequeSh.Status));

                            }

                        // Installments offer no actions. These breaks leave the switch and reach
                        // the null return below.
                        case EnBedehiTalabType.AghsatM:
                            break;
                        case EnBedehiTalabType.AghsatSh:
                            break;
                        default:
                            break;

                    }


                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                }

                return null;
            }
        }

        #endregion

        #region Event Managment
        /// <summary>
        /// Key into ClsCache for every fetch, operation and notification this row makes. It has a
        /// private setter and is assigned only by the constructors, so it cannot be changed after
        /// construction.
        /// </summary>
        public string ContextGuid { get; private set; }
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> BargashtZadanEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> BatelKardanEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> VagozarKardanEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> NaghdKardanEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> BargashtoToExEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> OdatBargashtiEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> OdatKharjShodeEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> VagozarToMojodEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> VosolKardanEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> NaghdToMojodEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> BatelToMojodEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> VosolToVagozarEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> ElamPardakhtEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> PardakhtShodeToPardakhtaniEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> BatelToPardakhtaniEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> BargashtiToPardakhtaniEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> ReceptionEntezamiOdatEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> ReceptionEntezamiOdatToMojodEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> PardakhtEntezamiOdatEvent;
        public event Func<BedehiTalabEventArgs,Task<ReturnedSaveFuncInfo>> PardakhtEntezamiOdatToMojodEvent;
        /// <summary>
        /// Raised by each operation handler after an operation whose result has no error. It is
        /// always raised on the row that ClsCache holds for the context (eventmavager), with the
        /// acting row as sender. Subscribe on that cached instance: a handler attached to an
        /// ordinary list row is notified only if that row is the cached one.
        /// </summary>
        public event Func<object, EventArgs, Task> OnChangeChequeStatus;
        /// <summary>
        /// Looked up again on every access, so a raise goes to whatever BedehiTalab instance the
        /// context's BusinessAggregator holds at that moment.
        /// </summary>
        private BedehiTalabReportBusiness eventmavager => ClsCache.GetCache(ContextGuid).BusinessAggregator.BedehiTalab;
      

        /// <summary>
        /// A null cheque throws inside the try. The catch logs it and leaves a row with no source
        /// and a null ContextGuid, because ContextGuid is assigned last.
        /// </summary>
        private BedehiTalabReportBusiness (string contextGuid,ReceptionCheckReportBusiness chequeM)
        {
            try
            {
                ChequeM  = chequeM ?? throw new NullReferenceException(nameof(chequeM));
                BankName = chequeM.BankName;
                DateM    = chequeM.Date;
                Guid     = chequeM.Guid;
                Number = chequeM.Number;
                Price  = chequeM.Price;
                TafsilName  = chequeM.TafsilName;
                // A cheque without a tafsil leaves TafsilGuid at its default, so the row always
                // has a non-null value.
                TafsilGuid  = chequeM.TafsilGuid ?? Guid.Empty;
                ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }
        /// <summary>
        /// Same mapping for a payable cheque, with DateSaresid as the due date. Null input likewise
        /// leaves an empty row whose Type cannot be detected.
        /// </summary>
        private BedehiTalabReportBusiness (string contextGuid,PardakhtCheckShReportBusiness chequeSh)
        {
            try
            {
                ChequeSh = chequeSh ?? throw new NullReferenceException(nameof(chequeSh));
                BankName = chequeSh.BankName;
                DateM    = chequeSh.DateSaresid;
                Guid     = chequeSh.Guid;
                Number   = chequeSh.Number;
                Price = chequeSh.Price;
                TafsilName = chequeSh.TafsilName;
                TafsilGuid = chequeSh.TafsilGuid ?? Guid.Empty;
                ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }
        /// <summary>
        /// Description stands in for BankName, Id2 for Number and TotalPrice for Price. TafsilGuid
        /// is not available on the installment itself, so GetAllAsync builds AghsatM rows through
        /// GetFactoryAsync, which fills it from the group.
        /// </summary>
        private BedehiTalabReportBusiness (string contextGuid,AghsatMBusiness aghsatM)
        {
            try
            {
                AghsatM = aghsatM ?? throw new NullReferenceException(nameof(aghsatM));
                BankName = aghsatM.Description;
                DateM = aghsatM.DateSarResid;
                Guid = aghsatM.Guid;
                Number = aghsatM.Id2.ToString();
                Price = aghsatM.TotalPrice;
                TafsilName = aghsatM.FullName;
                ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }
        /// <summary>
        /// Unlike AghsatM, an AghsatSh record carries its own TafsilGuid, so GetAllAsync uses this
        /// constructor directly. Price comes from the record's Price, not from a total.
        /// </summary>
        private BedehiTalabReportBusiness (string contextGuid,AghsatShBusiness aghsatSh)
        {

            try
            {
                AghsatSh = aghsatSh ?? throw new NullReferenceException(nameof(aghsatSh));
                BankName = aghsatSh.Description;
                DateM = aghsatSh.DateSarResid;
                Guid = aghsatSh.Guid;
                Number = aghsatSh.ID2.ToString();
                Price = aghsatSh.Price;
                TafsilName = aghsatSh.FullName;
                TafsilGuid = aghsatSh.TafsilGuid;
                ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }
        /// <summary>
        /// Builds a row with only a context and no source. Reading Type on it logs an error and
        /// returns the enum's zero value.
        /// </summary>
        internal BedehiTalabReportBusiness (string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Builds an AghsatM row, then awaits GetGroupAsync to copy the group's TafsilGuid. Unlike
        /// the constructors it rethrows after logging, so one failing group lookup makes
        /// GetAllAsync return null for the whole call.
        /// </summary>
        private static async Task<BedehiTalabReportBusiness> GetFactoryAsync(string contextGuid,AghsatMBusiness aghsatM)
        {
            try
            {
                var res = new BedehiTalabReportBusiness(contextGuid,aghsatM);
                var group = await aghsatM.GetGroupAsync();
                res.TafsilGuid = group.TafsilGuid;
                return res;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }
        #endregion
        #region Method
        /// <summary>
        /// Collects rows for each kind in filter.TypeList in a fixed order (receivable cheques,
        /// payable cheques, AghsatSh, AghsatM), then applies search, price and access filters. It
        /// returns null when nothing survives or when anything throws, and never an empty list.
        /// </summary>
        public static async Task<List<BedehiTalabReportBusiness>> GetAllAsync(
            string contextGuid,
            BedehiTalabFilter filter,
            CancellationToken token=default,
            string tranName = "")
        {
            List<BedehiTalabReportBusiness> lst = new List<BedehiTalabReportBusiness>();
            try
            {
                // A null filter or TypeList is replaced, and an empty TypeList is filled with
                // every EnBedehiTalabType value, so asking for no types means asking for all
                // types. This writes into the caller's own filter object.
                filter ??= new BedehiTalabFilter();
                filter.TypeList ??= new List<EnBedehiTalabType>();
                if (filter.TypeList.Count == 0)
                    foreach (EnBedehiTalabType item in Enum.GetValues(typeof(EnBedehiTalabType)))
                        filter.TypeList.Add(item);


                // Source of the current context. The Khazane source lifts the status restrictions
                // that each kind applies below.
                var fsys = ClsCache.GetCache(contextGuid).Source;
                if (filter.TypeList.Any(a => a == EnBedehiTalabType.CheckM))
                {
                    var f = new ReceptionChequeFilter
                    {
                        DateFrom = filter.Date1,
                        DateTo   = filter.Date2
                    };

                    // Only the dates go into this fetch. The status narrowing for sources other
                    // than Khazane is done in memory just after.
                    var chequeM = await ReceptionCheckBusiness.GetAllAsync(contextGuid, f,
                        token,
                        tranName);
                    
                       // Outside the Khazane source, only receivable cheques that are active
                       // (Mojod) or transferred (vagozarshode) are listed. Khazane sees every
                       // status.
                       if (fsys != ENSource.Khazane)
                         chequeM = chequeM?.Where(a => a.Status == ENUMCheck.Mojod || a.Status == ENUMCheck.vagozarshode).ToList();

                    // A null fetch result adds nothing, and the other kinds are still collected.
                    if (chequeM != null)
                        lst.AddRange(chequeM.Select(p => new BedehiTalabReportBusiness(contextGuid, p)));
                }

                if (filter.TypeList.Any(a => a == EnBedehiTalabType.CheckSh))
                {
                    // Outside Khazane only payable cheques in Skip status are requested. The
                    // Khazane source then clears Status so the filter carries no status.
                    var f = new PardakhtChequeFilter
                    {
                        DateFrom = filter.Date1,
                        DateTo   = filter.Date2,
                        Status   = ENCheckSHStatus.Skip
                    };
                    if (ClsCache.GetCache(contextGuid).Source == ENSource.Khazane)
                        f.Status = null;

                    var chequeSh = await PardakhtCheckShBusiness.GetAllAsync(contextGuid, f,
                        token,
                        tranName);
                    
                    if (chequeSh != null)
                        lst.AddRange(chequeSh.Select(p => new BedehiTalabReportBusiness(contextGuid, p)));
                }

                if (filter.TypeList.Any(a => a == EnBedehiTalabType.AghsatSh))
                {
                    var f = new AghsatShFilter()
                    {
                        DateFrom = filter.Date1,
                        DateTo   = filter.Date2
                    };
                    // Outside Khazane the AghsatSh filter asks for status None.
                    if (fsys != ENSource.Khazane)
                        f.Status = EnAghsatShStatus.None;

                    var aghsatSh = await AghsatShBusiness.GetAllAsync(contextGuid, f,
                        token,
                        tranName);
                    
                    if (aghsatSh != null)
                    {
                        // Dates are checked again in memory on DateSarResid, with both ends
                        // inclusive. Date2.Value is read whenever Date1 is set, so set both dates
                        // or neither: a filter with only Date1 throws here, and the whole call
                        // returns null.
                        if (filter.Date1.HasValue)
                            aghsatSh = aghsatSh.Where(w => w.DateSarResid >= filter.Date1.Value && w.DateSarResid <= filter.Date2.Value).ToList();
                        // Keeps only installments whose PardakhtSum is exactly zero. For example,
                        // PardakhtSum 0 is listed and PardakhtSum 250 is dropped.
                        aghsatSh = aghsatSh?.Where(q => q.PardakhtSum == 0).ToList();

                        lst.AddRange(aghsatSh.Select(p => new BedehiTalabReportBusiness(contextGuid, p)));
                    }
                }

                if (filter.TypeList.Any(a => a == EnBedehiTalabType.AghsatM))
                {
                    var f = new AghsatMFilter()
                    {
                        DateFrom = filter?.Date1,
                        DateTo   = filter?.Date2
                    };

                    // Outside Khazane only Payable AghsatM installments are requested.
                    if (fsys != ENSource.Khazane)
                        f.Status = EnAghsatMStatus.Payable;
                    var aghsatM = await AghsatMBusiness.GetAllAsync(contextGuid, f,
                        token,
                        tranName);
                    
                    if (aghsatM != null)
                    {
                        // Same inclusive in-memory date check as for AghsatSh, but left as a lazy
                        // sequence that both Any and the loop below enumerate.
                        if (filter.Date1.HasValue)
                            aghsatM = aghsatM.Where(w => w.DateSarResid >= filter.Date1.Value && w.DateSarResid <= filter.Date2.Value);

                        if (aghsatM != null && aghsatM.Any())
                        {
                            // Each installment is awaited one after another, which costs one
                            // GetGroupAsync call per row. An exception from any of them aborts the
                            // whole call.
                            foreach (var item in aghsatM)
                                lst.Add(await GetFactoryAsync(contextGuid, item));
                        }
                    }
                }

                if (!string.IsNullOrEmpty(filter.Search))
                {
                    // Each token from SplitString narrows lst further, so a row must match every
                    // token, each in any of BankName, TafsilName or Number after those fields are
                    // lowercased. For example, tokens "north" and "55" keep a row with BankName
                    // "North Branch" and Number "5512". They drop a row with the same bank and
                    // Number "7001".
                    var strs = PacketParser.Text.SplitString(filter.Search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                    if (strs?.Count > 0)
                        foreach (var item in strs)
                        {
                            // Empty or whitespace-only tokens are skipped, so separators next to
                            // each other do not filter everything out.
                            if (string.IsNullOrEmpty(item) || item.Trim() == "") continue;

                            lst = lst.Where(x => (x.BankName?.ToLower().Contains(item) ?? false)
                                                 || (x.TafsilName?.ToLower().Contains(item) ?? false)
                                                 || x.Number.ToLower().Contains(item)).ToList();
                        }
                }

                if (lst?.Count > 0)
                {
                    // The price range applies only when both FromPrice and ToPrice are set, and
                    // both ends are inclusive. With 100 and 500, prices 100 and 500 stay and 501
                    // goes; a single bound on its own is ignored.
                    if (filter.FromPrice != null )
                        if(filter.ToPrice != null )
                            lst = lst.Where(s => s.Price >= filter.FromPrice && s.Price <= filter.ToPrice).ToList();
                }

                // Access filtering runs last, after all other narrowing. A null or empty result
                // from it becomes null; otherwise the list keeps insertion order.
                var state = await ApplyAccessAsync(contextGuid, lst,EnSystem.Aghsat, token);

                if (state == null || !state.Any())
                    return null;
                return state.ToList();

            }
            catch (Exception e)
            {
                Log.Error(e,"");
                // Clearing lst makes the final return yield null. Any exception from the fetches,
                // filters or access check therefore reaches the caller as null, not as an
                // exception.
                lst = null;
            }

            return lst?.OrderBy(p=>p.DateM).ToList();
        }
        /// <summary>
        /// Removes the kinds the current cashier's user may not see. Without Check_SeeList both
        /// cheque kinds go, without Aghsat_M_Report AghsatM goes, and without Aghsat_SH_Report
        /// AghsatSh goes. With no current cashier every item is returned unchanged.
        /// </summary>
        private static async Task<IEnumerable<BedehiTalabReportBusiness>> ApplyAccessAsync(
            string contextGuid, 
            IEnumerable<BedehiTalabReportBusiness> items,
            EnSystem system,
            CancellationToken token = new CancellationToken ())
        {
            try
            {
                var cashier =await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (cashier == null) return items;
                // Cancellation at any checkpoint returns null, which GetAllAsync then reports as
                // null.
                if (token.IsCancellationRequested) return null;
                
                var user = await cashier.GetUserAsync(token);
                if (token.IsCancellationRequested) return null;
                // A cashier without a user is treated as an error. It is logged and rethrown
                // below, and GetAllAsync turns it into null.
                if (user == null) throw new NullReferenceException("UserIs Null!!");
                
                if (!user.UserAccess.Check.Check_SeeList)
                    items = items?.Where(q => q.Type != EnBedehiTalabType.CheckM && q.Type != EnBedehiTalabType.CheckSh);
                if (!user.UserAccess.Aghsat.Aghsat_M_Report)
                    items = items?.Where(q => q.Type != EnBedehiTalabType.AghsatM);
                if (!user.UserAccess.Aghsat.Aghsat_SH_Report)
                    items = items?.Where(q => q.Type != EnBedehiTalabType.AghsatSh);
                
                // ToList runs the chained Where clauses now. Type is therefore evaluated for each
                // item before the final cancellation check rather than later by the caller.
                items = items?.ToList();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }


            if (token.IsCancellationRequested) return null;
            return items;
        }
        /// <summary>
        /// Delegates to the wrapped record's own description. Failures are not thrown: the method
        /// returns a fixed prefix followed by the exception message, so the caller always gets
        /// text.
        /// </summary>
        public async Task<string> GetUiDescriptionAsync()
        {
            try
            {
                switch (Type)
                {
                    case EnBedehiTalabType.CheckM:
                        return   await ChequeM.GetUiDescriptionAsync();
                    case EnBedehiTalabType.CheckSh:
                        return  await  ChequeSh.GetUiDescriptionAsync();
                    case EnBedehiTalabType.AghsatM:
                        return  await  AghsatM.GetUiDescriptionAsync();
                    case EnBedehiTalabType.AghsatSh:
                        return  await AghsatSh.GetUiDescriptionAsync();
                    default:
                        throw new NotImplementedException($"type not defined! {Type}");
                }

            }
            catch (Exception e)
            {
                Log.Error(e,"");
                return "خطا در کد "+ e.Message;
            }
        }
        /// <summary>
        /// Fetches per-date totals for the single kind in filter.Type from that kind's business
        /// class, then pads missing days with zero rows. A Type outside the four cases or an empty
        /// result gives null. Exceptions, including one from a null filter, are logged and
        /// rethrown.
        /// </summary>
        public static async Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(
            string contextGuid,
            BedehiTalabReportFilter filter,
            CancellationToken token = default,
            string tranName = "")
        {
            try
            {

                IEnumerable<BedehiTalabModel> res= null;
                switch (filter.Type)
                {
                
                    case EnBedehiTalabType.CheckM :
                        res = await ReceptionCheckReportBusiness.GetAllReportAsync(contextGuid,filter,token,tranName);
                        break;
                    case EnBedehiTalabType.CheckSh :
                        res = await PardakhtCheckShReportBusiness.GetAllReportAsync(contextGuid,filter,token,tranName);
                        break;
                    case EnBedehiTalabType.AghsatM :
                        res = await AghsatMBusiness.GetAllReportAsync(contextGuid,filter,token,tranName);
                        break;
                    case EnBedehiTalabType.AghsatSh :
                        res = await AghsatShBusiness.GetAllReportAsync(contextGuid,filter,token,tranName);
                        break;
                    
                }
                if (res == null || !res.Any()) return null;
                // Each item is compared with the one before it in res, with DateSh converted back
                // to a date. A difference of D days, where D > 1, adds D-1 rows with Count and Sum
                // 0. For example, the 10th then the 13th gives D = 3, and j = 1 and 2 add the 11th
                // and 12th. A difference of 0, 1 or less adds nothing, so only gaps between
                // consecutive rising dates are filled.
                BedehiTalabModel older = null; 
                // Padding rows go into this copy, not into res, so adding them inside the loop
                // over res does not disturb the enumeration.
                var retData= res.ToList();
                foreach (var item in res)
                {
                    if (older == null)
                    {
                        older = item;
                        continue;
                    }
                    
                    var olderData = Calendar.ShamsiToMiladi(older.DateSh);
                    var diff = Calendar.ShamsiToMiladi(item.DateSh) - olderData;
                    // older moves to the current item before the gap check, so the next comparison
                    // is always with the item just before it. olderData keeps the earlier date for
                    // the padding loop below.
                    older = item;
                    if(diff.Days <=1) continue;
                    for (var j = 1; j < diff.Days; j++)
                    {
                            
                        retData.Add(new BedehiTalabModel
                        {
                            Count = 0,
                            Sum = 0,
                            DateSh = Calendar.MiladiToShamsi(olderData.AddDays(j))
                        });
                    }
                }

                // Sorting by the DateSh text places the padding rows among the fetched ones.
                return retData?.OrderBy(q => q.DateSh).ToList();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }
        #region Method In Event
        /// <summary>
        /// Shared by receivable and payable cheques. A payable row sends Guid, date and SanadNo to
        /// ChequeShOperationBusiness.BargashtZadanAsync; a receivable row also sends e.TafsilGuid
        /// as DebitTafsilGuid to ChequeMOperationBusiness. An installment row matches neither
        /// branch and gets back a result with nothing added.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BargashtZadanEvent(BedehiTalabEventArgs e)
        {
        var res = new ReturnedSaveFuncInfo();
            // This check is outside the try, so a null e faults the returned task instead of being
            // recorded in res. The same holds for every handler below.
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type  == EnBedehiTalabType.CheckSh)
                {
                    var config = new ChequeShOperationConfig
                    {
                        ChequeGuid    = Guid,
                        DateM         = e.DateM,
                        SanadNo       = e.SanadNo
                    };
                    res.AddReturnedValue (await ChequeShOperationBusiness.BargashtZadanAsync(ContextGuid, config));
                }
                else if (Type == EnBedehiTalabType.CheckM)
                {
                    var config = new ChequeMOperationConfig
                    {
                        SanadNo = e.SanadNo,
                        DateM = e.DateM,
                        ChequeGuid = Guid,
                        DebitTafsilGuid = e.TafsilGuid,
                    };
                    res.AddReturnedValue(await ChequeMOperationBusiness.BargashtZadanAsync(ContextGuid, config));
                }

                // The notification fires only when the result has no error and something has
                // subscribed on the cached context instance. The acting row is passed as sender.
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                // Exceptions are logged and added to res, so callers read failures through
                // HasError rather than by catching.
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }

            return res;
        }
        
        /// <summary>
        /// Voids the cheque through EbtalAsync on the business that matches Type, using the same
        /// config shapes as BargashtZadan. Installment rows again return a result with nothing
        /// added.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BatelKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
      
                if (Type == EnBedehiTalabType.CheckSh)
                {
                    var config = new ChequeShOperationConfig
                    {
                        ChequeGuid    = Guid,
                        DateM         = e.DateM,
                        SanadNo       = e.SanadNo
                    };
                    res.AddReturnedValue(await ChequeShOperationBusiness.EbtalAsync(ContextGuid, config));
                }
                else if (Type == EnBedehiTalabType.CheckM)
                {
                    var config = new ChequeMOperationConfig
                    {
                        SanadNo = e.SanadNo,
                        DateM = e.DateM,
                        ChequeGuid = Guid,
                        DebitTafsilGuid = e.TafsilGuid,
                    };
                    res.AddReturnedValue(await ChequeMOperationBusiness.EbtalAsync(ContextGuid, config));
                }

                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                   PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Receivable-only operation. A payable row is rejected with InvalidOperationException,
        /// which the catch records in res. e.TafsilGuid goes to VagozarKardanAsync as
        /// DebitTafsilGuid.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VagozarKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo         = e.SanadNo,
                    DateM           = e.DateM,
                    ChequeGuid      = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.VagozarKardanAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Uses the same receivable-only guard and config as VagozarKardan, routed to
        /// NaghdKardanAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_NaghdKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var    config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.NaghdKardanAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Offered for bounced receivable cheques. Calls BargashtiToBeforeStateAsync with the
        /// standard receivable config, including DebitTafsilGuid.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BargashtiToExEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.BargashtiToBeforeStateAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Also offered for bounced receivable cheques. A payable row is rejected into res, and a
        /// valid one calls OdatBargashtiAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_OdatBargashtiEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatBargashtiAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Offered only for kharjshode receivable cheques. Calls OdatKharjShodeAsync with the
        /// standard receivable config.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_OdatKharjShodeEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatKharjShodeAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Offered for vagozarshode receivable cheques. Calls VosolKardanAsync, and the guard
        /// rejects payable rows into res.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VosolKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.VosolKardanAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Offered for vagozarshode receivable cheques. Calls VagozarToMojodAsync with the standard
        /// receivable config.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VagozarToMojodEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.VagozarToMojodAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Offered for naghdshode receivable cheques. Calls NaghdToMojodAsync, and a payable row is
        /// rejected into res.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_NaghdToMojodEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.NaghdToMojodAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Offered for batelshode receivable cheques. Calls BatelToMojodAsync with the standard
        /// receivable config.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BatelToMojodEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.BatelToMojodAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
        /// <summary>
        /// Offered for vosolshode receivable cheques. Calls VosolToVagozarAsync, and a payable row
        /// is rejected into res.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VosolToVagozarEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid,
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.VosolToVagozarAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
        /// <summary>
        /// Bound to the Entezami operation of ResidPishVosul cheques and calls OdatEntezamiAsync.
        /// Its config carries no DebitTafsilGuid, so e.TafsilGuid is not used here.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_ReceptionEntezamiOdatEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatEntezamiAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Bound to the OdatEntezami operation of OdatResidPishVosul cheques. It calls
        /// OdatEntezamiToMojodAsync, also without a DebitTafsilGuid.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_ReceptionEntezamiOdatToMojoEvent(
            BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckSh) throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatEntezamiToMojodAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
        /// <summary>
        /// Payable-only operation. A receivable row is rejected with InvalidOperationException,
        /// which is recorded in res. The payable config holds only Guid, e.DateM and e.SanadNo,
        /// with no tafsil.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_PardakhtShodeToPardakhtaniEvent(
            BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckM) throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo,
                };
                res.AddReturnedValue(await ChequeShOperationBusiness.PardakhtShodeToPardakhtaniAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
        /// <summary>
        /// Offered for Skip payable cheques. Declares payment through ElamPardakhtAsync, and a
        /// receivable row is rejected into res.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_ElamPardakhtEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
               if (Type==EnBedehiTalabType.CheckM) throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM, 
                    SanadNo = e.SanadNo,
                };
                res.AddReturnedValue(await ChequeShOperationBusiness.ElamPardakhtAsync (ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
        /// <summary>
        /// Offered for Ebtal payable cheques. Calls EbtalToPardakhtaniAsync with the payable
        /// config.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BatelShodeToPardakhtaniEvent(
            BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckM) throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM, 
                    SanadNo = e.SanadNo,
                };
                res.AddReturnedValue(await ChequeShOperationBusiness.EbtalToPardakhtaniAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
        /// <summary>
        /// Offered for Bargasht_Zadan payable cheques. Calls BargashtiToPardakhtaniAsync, and a
        /// receivable row is rejected into res.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BargashtiToPardakhtaniEvent(
            BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckM) throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM, 
                    SanadNo = e.SanadNo,
                };
                res.AddReturnedValue(await ChequeShOperationBusiness.BargashtiToPardakhtaniAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }
        /// <summary>
        /// Bound to the Entezami operation of payable cheques in OdatEntezami status. Calls
        /// ChequeShOperationBusiness.OdatEntezamiAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_PardakhtEntezamiOdatEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckM) throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo,
                };
                res.AddReturnedValue(await ChequeShOperationBusiness.OdatEntezamiAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Bound to the OdatEntezami operation of payable cheques in OdatEntezamiToMojod status.
        /// Calls OdatToPardakhtaniEntezamiAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_PardakhtEntezamiOdatToMojodEvent(
            BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.CheckM) throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo,
                };
                res.AddReturnedValue(await ChequeShOperationBusiness.OdatToPardakhtaniEntezamiAsync(ContextGuid, config));
                if (!res.HasError && eventmavager.OnChangeChequeStatus != null)
                    PacketParser.Utilities.RaiseEvent(eventmavager.OnChangeChequeStatus, this, EventArgs.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        #endregion

        #endregion
    }
}
