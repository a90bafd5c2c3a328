/*
 * Wraps four kinds of items, received and issued cheques and received and issued instalments, in
 * one report row type so they can be listed, filtered and acted on together. GetAllAsync loads
 * each selected kind from its own business class and wraps each row through a private constructor
 * that copies the shared fields. It then narrows the combined list by search text, price range and
 * the current user's access rights. The Type property is worked out from which source field is
 * set, and it drives every other per-row member. Actions pairs the current cheque status with
 * private handlers, which build an operation config and call the cheque operation services.
 * GetAllReportAsync builds a per-day summary for one kind and fills the empty days between rows.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.EventArguments;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.TafsiliModels.Interfaces;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Filters.Khazane;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    /// <summary>
    /// One instance wraps at most one source object, chosen by the private constructor that built
    /// it. IHasContext is satisfied by ContextGuid, which every handler passes to the operation
    /// services.
    /// </summary>
    public class BedehiTalabReportBusiness : IHasContext
    {
        #region fields
        /// <summary>
        /// Holds the received-cheque source row. It is readonly, so only the received-cheque
        /// constructor can set it; for every other kind it stays null.
        /// </summary>
        public readonly ReceptionCheckReportBusiness ChequeM;

        /// <summary>
        /// Holds the issued-cheque source row. Only the issued-cheque constructor sets it, and a
        /// non-null value here makes Type report PardakhtSodorShodeCheque, unless ChequeM is also
        /// set.
        /// </summary>
        public readonly PardakhtCheckShReportBusiness ChequeSh;

        /// <summary>
        /// Holds the received-instalment source row. Type checks it only after both cheque fields
        /// are found null.
        /// </summary>
        public readonly AghsatMBusiness AghsatM;

        /// <summary>
        /// Holds the issued-instalment source row. It is the last field Type checks before falling
        /// back to UnKnown.
        /// </summary>
        public readonly AghsatShBusiness AghsatSh;
        #endregion
        #region events
        /// <summary>
        /// Every event here uses the same delegate shape as the private handlers further down: it
        /// takes a BedehiTalabEventArgs and returns a Task of ReturnedSaveFuncInfo.
        /// </summary>
        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> BargashtZadanEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> BatelKardanEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> VagozarKardanEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> NaghdKardanEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> BargashtoToExEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> OdatBargashtiEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> OdatKharjShodeEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> VagozarToMojodEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> VosolKardanEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> NaghdToMojodEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> BatelToMojodEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> VosolToVagozarEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> ElamPardakhtEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> PardakhtShodeToPardakhtaniEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> BatelToPardakhtaniEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> BargashtiToPardakhtaniEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> ReceptionEntezamiOdatEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> ReceptionEntezamiOdatToMojodEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> PardakhtEntezamiOdatEvent;

        public event Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> PardakhtEntezamiOdatToMojodEvent;
        #endregion
        #region properties
        /// <summary>
        /// Copied from the source object's Guid in each constructor. The handlers send it as
        /// ChequeGuid in every operation config.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// رمز اولویت ترتیب در ثبت چک
        /// </summary>
        public short PriorityForUiBinding
        {
            get
            {
                // Issued cheques get 1, issued instalments 2, received cheques 3 and received
                // instalments 4. UnKnown and any other value get 5. Type is recomputed on each
                // read.
                switch (Type)
                {
                    case EnBedehiTalabType.ReceiveCustomerCheque: return 3;
                    case EnBedehiTalabType.PardakhtSodorShodeCheque: return 1;
                    case EnBedehiTalabType.ReceiveCustomerAghsatat: return 4;
                    case EnBedehiTalabType.PardakhtSodorAghsatat: return 2;
                    default: return 5;
                }
            }
        }

        /// <summary>
        /// Type is worked out from whichever source field is set, checked in a fixed order. Each
        /// private constructor sets exactly one field. With none set, the failure is logged and
        /// UnKnown is returned rather than thrown.
        /// </summary>
        public EnBedehiTalabType Type
        {
            get
            {
                try
                {
                    // The order of these checks matters only if more than one field were set. The
                    // constructors set one field each, so in practice each object matches a single
                    // branch.
                    if (ChequeM != null)
                        return EnBedehiTalabType.ReceiveCustomerCheque;
                    if (ChequeSh != null)
                        return EnBedehiTalabType.PardakhtSodorShodeCheque;
                    if (AghsatM != null)
                        return EnBedehiTalabType.ReceiveCustomerAghsatat;
                    if (AghsatSh != null)
                        return EnBedehiTalabType.PardakhtSodorAghsatat;
                    // The throw is caught a few lines below, so callers never see it. They get
                    // UnKnown instead.
                    throw new InvalidOperationException("type sould not be detected!");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return EnBedehiTalabType.UnKnown;
            }
        }
        /// <summary>
        /// Reads Type again on each call, and takes the display text from
        /// PacketParser.Utilities.GetDisplay, so UnKnown gets its own display text too.
        /// </summary>
        public string TypeName => PacketParser.Utilities.GetDisplay(Type);
        /// <summary>
        /// For cheques this is the bank name. GetAllAsync's search filter lowercases it and tests
        /// it for each term.
        /// </summary>
        public string BankName { get; set; }

        /// <summary>
        /// Compared inclusively against FromPrice and ToPrice in GetAllAsync, and only when both
        /// bounds are given.
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Instalments always report 1. Cheques ask their source object. Any failure, including
        /// UnKnown, is logged and gives 0.
        /// </summary>
        public short StatusOrdinal
        {
            get
            {
                try
                {
                    // Type has already checked the matching source field for null, so ChequeM or
                    // ChequeSh is non-null when its case is reached.
                    switch (Type)
                    {
                        // Calls the source's StatusOrdinal method rather than reading a property,
                        // so the value comes from the cheque business object each time.
                        case EnBedehiTalabType.ReceiveCustomerCheque: return ChequeM.StatusOrdinal();
                        case EnBedehiTalabType.PardakhtSodorShodeCheque: return ChequeSh.StatusOrdinal();
                        // Both instalment kinds report 1 no matter what their own status is.
                        case EnBedehiTalabType.ReceiveCustomerAghsatat: return 1;
                        case EnBedehiTalabType.PardakhtSodorAghsatat: return 1;
                        default: throw new ArgumentOutOfRangeException($"Type({Type}) is not valid! for " + nameof(StatusStr) + ".");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return default;
            }
        }
        /// <summary>
        /// Each source exposes its status text under a different member name. A failure is logged
        /// and gives null.
        /// </summary>
        public string StatusStr
        {
            get
            {
                try
                {
                    switch (Type)
                    {
                        // Received cheques use StatusForDisplay. Issued cheques and both
                        // instalment kinds use StatusName.
                        case EnBedehiTalabType.ReceiveCustomerCheque: return ChequeM.StatusForDisplay;
                        case EnBedehiTalabType.PardakhtSodorShodeCheque: return ChequeSh.StatusName;
                        case EnBedehiTalabType.ReceiveCustomerAghsatat: return AghsatM.StatusName;
                        case EnBedehiTalabType.PardakhtSodorAghsatat: return AghsatSh.StatusName;
                        default: throw new ArgumentOutOfRangeException($"Type({Type}) is not valid! for " + nameof(StatusStr) + ".");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return default;
            }
        }
        /// <summary>
        /// Holds the cheque Date for received cheques, DateSaresid for issued cheques and
        /// DateSarResid for instalments. DateSh is derived from it.
        /// </summary>
        public DateTime DateM { get; set; }

        /// <summary>
        /// Converted from DateM with Calendar.MiladiToShamsi on every read, so changing DateM
        /// changes DateSh at once.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        /// <summary>
        /// Holds the cheque number for cheques. For instalments it holds the number text made from
        /// the source's id value.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Instalment sources assign their TafsilGuid directly to this Guid property, so on their
        /// side the value is already a non-nullable Guid.
        /// </summary>
        public Guid TafsilGuid { get; set; }
        /// <summary>
        /// Holds the tafsil name for cheques and the instalment's FullName for instalments. It is
        /// one of the three fields the search filter tests.
        /// </summary>
        public string TafsilName { get; set; }

        /// <summary>
        /// Lists the status changes allowed from the current status. Each action carries the
        /// handler that performs it. Only cheques have actions: instalments fall out of the switch
        /// and get null, as does any status outside the cases or any failure.
        /// </summary>
        public List<BedehiTalabAction> Actions
        {
            get
            {
                try
                {
                    // The list is rebuilt on every read, so each read gives new action objects
                    // bound to this instance's handlers.
                    switch (Type)
                    {
                        // ChequeM cannot be null inside this branch, because Type returns
                        // ReceiveCustomerCheque only when ChequeM is set.
                        case EnBedehiTalabType.ReceiveCustomerCheque:
                            switch (ChequeM.Status)
                            {
                                case ENUMCheck.Created://saremayei

                                    // From Created, a received cheque can be bounced, cancelled,
                                    // transferred or cashed. Only transfer and cashing set the
                                    // first parameter to true and name an account kind, Khazaneh
                                    // or Naghd.
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BargashtZadanEvent),
                                        new BedehiTalabAction(EnChequeOperation.EbtalKardan,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BatelKardanEvent),
                                        new BedehiTalabAction(EnChequeOperation.VagozarKardan,
                                            new BedehiTalabParams(true, HesabType.Khazaneh),BedehiTalabReportBusiness_VagozarKardanEvent),
                                        new BedehiTalabAction(EnChequeOperation.NaghdKardan,
                                            new BedehiTalabParams(true, HesabType.Naghd),BedehiTalabReportBusiness_NaghdKardanEvent),
                                    };

                                // From vagozarshode, BargashtiToEx is handled by the call to
                                // BargashtiToBeforeStateAsync, and OdatBargashti by
                                // OdatBargashtiAsync.
                                case ENUMCheck.vagozarshode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtiToEx,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BargashtiToExEvent),
                                        new BedehiTalabAction(EnChequeOperation.OdatBargashti,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_OdatBargashtiEvent),
                                    };

                                // A bounced received cheque offers BargashtZadan again, routed to
                                // the same handler as from Created, together with OdatKharjShodeh.
                                case ENUMCheck.bargashti:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BargashtZadanEvent),
                                        new BedehiTalabAction(EnChequeOperation.OdatKharjShodeh,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_OdatKharjShodeEvent),
                                    };

                                // From VagozarKardan there are three ways out: back to Mojod,
                                // collected (VosolKardan), or bounced.
                                case ENUMCheck.VagozarKardan:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.VagozarToMojod,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_VagozarToMojodEvent),
                                        new BedehiTalabAction(EnChequeOperation.VosolKardan,
                                            new BedehiTalabParams(false, null),BedehiTalabReportBusiness_VosolKardanEvent),
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BargashtZadanEvent),
                                    };

                                // A cashed cheque can only be moved back to Mojod, through
                                // NaghdToMojodAsync.
                                case ENUMCheck.NaghdKardan:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.NaghdToMojod,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_NaghdToMojodEvent),
                                    };
                                // A cancelled received cheque can only go back to Mojod, through
                                // BatelToMojodAsync.
                                case ENUMCheck.batelshode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BatelToMojod,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BatelToMojodEvent),
                                    };
                                // A collected cheque can only step back to the transferred state,
                                // through VosolToVagozarAsync.
                                case ENUMCheck.VosolKardan:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.VosolToVagozar,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_VosolToVagozarEvent),
                                    };
                                // An Odat cheque offers the Entezami Odat step, which calls
                                // ChequeMOperationBusiness.OdatEntezamiAsync.
                                case ENUMCheck.Odat:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.ReceptionEntezamiOdat,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_ReceptionEntezamiOdatEvent),
                                    };
                                // From OdatEntezami, the one action is the step back, which calls
                                // OdatEntezamiToMojodAsync.
                                case ENUMCheck.OdatEntezami:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.ReceptionEntezamiOdatToMojod,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_ReceptionEntezamiOdatToMojoEvent),
                                    };
                                default:
                                    // nameof gives the text "Status" as the parameter name. The
                                    // throw is caught below and the getter returns null.
                                    throw new ArgumentOutOfRangeException(nameof(ChequeM.Status));
                            }
                        case EnBedehiTalabType.PardakhtSodorShodeCheque:
                            // ChequeSh is non-null here for the same reason ChequeM is in the
                            // received branch: Type picked this case from it.
                            switch (ChequeSh.Status)
                            {
                                // From Saremayeh, an issued cheque can be declared paid, bounced
                                // or cancelled. Every other issued status offers only the single
                                // step back shown in its case.
                                case ENCheckSHStatus.Saremayeh:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.ElamPardakht,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_ElamPardakhtEvent),
                                        new BedehiTalabAction(EnChequeOperation.BargashtZadan,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BargashtZadanEvent),
                                        new BedehiTalabAction(EnChequeOperation.EbtalKardan,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BatelKardanEvent),
                                    };
                                // A paid issued cheque offers only the step back to Pardakhtani,
                                // through PardakhtShodeToPardakhtaniAsync.
                                case ENCheckSHStatus.PardakhtShode:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.PardakhtShodeToPardakhtani,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_PardakhtShodeToPardakhtaniEvent),
                                    };
                                // A cancelled issued cheque goes back to Pardakhtani through
                                // EbtalToPardakhtaniAsync.
                                case ENCheckSHStatus.Ebtal:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BatelToPardakhtani,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BatelShodeToPardakhtaniEvent),
                                    };
                                // A bounced issued cheque goes back to Pardakhtani through
                                // BargashtiToPardakhtaniAsync.
                                case ENCheckSHStatus.Bargashti:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.BargashtiToPardakhtani,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_BargashtiToPardakhtaniEvent),
                                    };
                                // These two cases reuse the reception-side operation codes, but
                                // their handlers call the issued-cheque (Sh) operations.
                                case ENCheckSHStatus.Pardakhtani:
                                    // The ReceptionEntezamiOdatToMojod code here is served by the
                                    // handler that calls OdatToPardakhtaniEntezamiAsync.
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.ReceptionEntezamiOdatToMojod,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_PardakhtEntezamiOdatToMojodEvent),
                                    };
                                // The ReceptionEntezamiOdat code here is served by
                                // ChequeShOperationBusiness.OdatEntezamiAsync, not by the
                                // received-cheque service.
                                case ENCheckSHStatus.OdatEntezami:
                                    return new List<BedehiTalabAction>
                                    {
                                        new BedehiTalabAction(EnChequeOperation.ReceptionEntezamiOdat,new BedehiTalabParams(false, null),BedehiTalabReportBusiness_PardakhtEntezamiOdatEvent),
                                    };
                                default:
                                    throw new ArgumentOutOfRangeException("Status");
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Logged with an empty message template, so the exception object carries all
                    // the detail.
                    Log.Error(ex, "");
                }

                // For a List this default is null, the same value instalment types get when they
                // fall out of the switch.
                return default;
            }
        }
        #endregion
        #region Interfaces
        /// <summary>
        /// Set once in each constructor from the caller's contextGuid. The private setter keeps it
        /// fixed from outside the class.
        /// </summary>
        public string ContextGuid { get; private set; }
        #endregion

        #region constractor
        /// <summary>
        /// Constructors are private; instances come only from GetAllAsync. Each one copies the
        /// shared fields from one source object. A null source is caught and logged, leaving an
        /// object with no source, which Type reports as UnKnown.
        /// </summary>
        private BedehiTalabReportBusiness(string contextGuid, ReceptionCheckReportBusiness chequeM)
        {
            try
            {
                // Throwing here jumps straight to the catch, so none of the fields below are
                // copied and the object keeps its defaults.
                if (chequeM == null) throw new NullReferenceException(nameof(chequeM));

                // ChequeM is assigned before the copies below. If a later copy throws, the object
                // still reports ReceiveCustomerCheque.
                ChequeM = chequeM;
                BankName = chequeM.BankName;
                // Received cheques take the cheque's own Date as DateM.
                DateM = chequeM.Date;
                Guid = chequeM.Guid;
                Number = chequeM.Number;
                Price = chequeM.Price;
                TafsilName = chequeM.TafsilName;
                // A missing tafsil is stored as Guid.Empty, so TafsilGuid is never null.
                TafsilGuid = chequeM.TafsilGuid ?? Guid.Empty;
                // ContextGuid is assigned last. A failure in any earlier copy leaves it null, and
                // the handlers would then pass null to the operation services.
                ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Issued-cheque counterpart of the received-cheque constructor. It copies the same fields,
        /// apart from where DateM comes from.
        /// </summary>
        private BedehiTalabReportBusiness(string contextGuid, PardakhtCheckShReportBusiness chequeSh)
        {
            try
            {
                if (chequeSh == null) throw new NullReferenceException(nameof(chequeSh));

                // Assigned first for the same reason as ChequeM: a failed copy below still leaves
                // Type correct.
                ChequeSh = chequeSh;
                BankName = chequeSh.BankName;
                // For issued cheques the report date is the due date, DateSaresid, not the issue
                // date.
                DateM = chequeSh.DateSaresid;
                Guid = chequeSh.Guid;
                Number = chequeSh.Number;
                Price = chequeSh.Price;
                TafsilName = chequeSh.TafsilName;
                TafsilGuid = chequeSh.TafsilGuid ?? Guid.Empty;
                ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Received-instalment constructor. Its source supplies Description, DateSarResid, Id2 and
        /// FullName in place of the cheque fields.
        /// </summary>
        private BedehiTalabReportBusiness(string contextGuid, AghsatMBusiness aghsatM)
        {
            try
            {
                if (aghsatM == null) throw new NullReferenceException(nameof(aghsatM));

                // Assigned before the copies, so Type reports ReceiveCustomerAghsatat even if a
                // copy below fails.
                AghsatM = aghsatM;
                // Instalments have no bank, so their description is shown in the BankName column.
                // Id2 fills the Number column.
                BankName = aghsatM.Description;
                DateM = aghsatM.DateSarResid;
                Guid = aghsatM.Guid;
                // Id2 is turned into text because Number is a string, and the search filter then
                // matches its digits as text.
                Number = aghsatM.Id2.ToString();
                Price = aghsatM.Price;
                // FullName fills the tafsil name column for instalments.
                TafsilName = aghsatM.FullName;
                TafsilGuid = aghsatM.TafsilGuid;
                ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Issued-instalment constructor. Its source names the number field ID2, and otherwise it
        /// copies the same fields as the received-instalment one.
        /// </summary>
        private BedehiTalabReportBusiness(string contextGuid, AghsatShBusiness aghsatSh)
        {
            try
            {
                if (aghsatSh == null) throw new NullReferenceException(nameof(aghsatSh));

                AghsatSh = aghsatSh;
                BankName = aghsatSh.Description;
                DateM = aghsatSh.DateSarResid;
                Guid = aghsatSh.Guid;
                // ID2 becomes the Number text, just as Id2 does for received instalments.
                Number = aghsatSh.ID2.ToString();
                Price = aghsatSh.Price;
                TafsilName = aghsatSh.FullName;
                TafsilGuid = aghsatSh.TafsilGuid;
                ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        #region Static
        /// <summary>
        /// Collects every open receivable and payable of the chosen types, then filters by search
        /// text, price range and the current user's rights. Returns null instead of an empty list
        /// when nothing remains. On failure it logs the error and also returns null.
        /// </summary>
        public static async Task<List<BedehiTalabReportBusiness>> GetAllAsync(string contextGuid, BedehiTalabFilter filter, CancellationToken token = default, string tranName = "")
        {
            // Rows from every selected source collect here before the search, price and access
            // filters run.
            var lst = new List<BedehiTalabReportBusiness>();

            try
            {
                // A null filter, or an empty TypeList, means every type. The TypeList is filled in
                // on the filter object the caller passed in, so the caller sees the added types
                // afterwards.
                if (filter == null) filter = new BedehiTalabFilter();
                filter.TypeList ??= new List<EnBedehiTalabType>();
                // Only an empty list is filled. A list with some types in it is used exactly as
                // given.
                if (filter.TypeList.Count == 0)
                {
                    // Enum.GetValues also yields UnKnown, which no branch below matches, so it
                    // adds no rows.
                    foreach (EnBedehiTalabType item in Enum.GetValues(typeof(EnBedehiTalabType)))
                    {
                        filter.TypeList.Add(item);
                    }
                }

                // The cache source decides how much history is shown. AppFilter lists items in
                // every status. Every other source limits the list to items still open.
                var enSource = ClsCache.GetCache(contextGuid).Source;

                // The four blocks run in a fixed order, received cheques, issued cheques, issued
                // instalments, received instalments, and that order is the order rows are added.
                if (filter.TypeList.Any(a => a == EnBedehiTalabType.ReceiveCustomerCheque))
                {
                    // f1 carries only the date range. Any status narrowing for received cheques
                    // happens after loading.
                    var f1 = new ReceptionChequeFilter
                    {
                        DateFrom = filter.Date1,
                        DateTo = filter.Date2,
                    };
                    // lstM may come back null. The ?. and the null check below both allow for
                    // that.
                    var lstM = await ReceptionCheckBusiness.GetAllAsync(contextGuid, f1, token, tranName);
                    // Outside AppFilter, received cheques are narrowed here, after loading, to
                    // Created and VagozarKardan. The Actions property offers operations for those
                    // two statuses.
                    if (enSource != ENSource.AppFilter)
                        lstM = lstM?.Where(a => a.Status == ENUMCheck.Created || a.Status == ENUMCheck.VagozarKardan);
                    if (lstM != null)
                        lst.AddRange(lstM.Select(p => new BedehiTalabReportBusiness(contextGuid, p)));
                }
                if (filter.TypeList.Any(a => a == EnBedehiTalabType.PardakhtSodorShodeCheque))
                {
                    // Saremayeh is set as the default status here. It is cleared below only for
                    // the AppFilter source.
                    var f2 = new PardakhtChequeFilter()
                    {
                        DateFrom = filter.Date1,
                        DateTo = filter.Date2,
                        Status = ENCheckSHStatus.Saremayeh
                    };
                    // Issued cheques are narrowed in the query itself, to Saremayeh. AppFilter
                    // clears that status so every status is returned.
                    if (ClsCache.GetCache(contextGuid).Source == ENSource.AppFilter) f2.Status = null;
                    // The source is read again from ClsCache rather than from enSource. Both come
                    // from ClsCache.GetCache(contextGuid).Source.
                    var lstSh = await PardakhtCheckShBusiness.GetAllAsync(contextGuid, f2, token, tranName);
                    // A null result adds nothing, and the remaining blocks still run.
                    if (lstSh != null)
                        lst.AddRange(lstSh.Select(p => new BedehiTalabReportBusiness(contextGuid, p)));
                }
                if (filter.TypeList.Any(a => a == EnBedehiTalabType.PardakhtSodorAghsatat))
                {
                    // f4 also sends the date range to the query. The check further down applies it
                    // again to DateSarResid.
                    var f4 = new AghsatShFilter
                    {
                        DateFrom = filter.Date1,
                        DateTo = filter.Date2,
                    };
                    // Outside AppFilter, only instalments with status UnResid are requested.
                    if (enSource != ENSource.AppFilter)
                        f4.Status = EnAghsatShStatus.UnResid;
                    // Returned as a sequence, which the Where calls below narrow lazily until
                    // AddRange enumerates it.
                    var lstShAghsat = await AghsatShBusiness.GetAllAsync(contextGuid, f4, token, tranName);
                    if (lstShAghsat != null)
                    {
                        // The date range is applied again here, on DateSarResid. Once Date1 is
                        // set, Date2 is read with .Value, so the caller must set both dates
                        // together.
                        if (filter.Date1 != null)
                            lstShAghsat = lstShAghsat.Where(w => w.DateSarResid >= filter.Date1.Value && w.DateSarResid <= filter.Date2.Value);
                        // Issued instalments are kept only when PardakhtSum is exactly zero. A
                        // partly paid instalment is dropped even if its status is UnResid.
                        lstShAghsat = lstShAghsat?.Where(q => q.PardakhtSum == decimal.Zero);
                        // lstShAghsat cannot be null here: it was checked above, and Where does
                        // not return null.
                        lst.AddRange(lstShAghsat.Select(p => new BedehiTalabReportBusiness(contextGuid, p)));
                    }
                }

                // Received instalments get the same status and date narrowing as issued ones, but
                // no PardakhtSum check.
                if (filter.TypeList.Any(a => a == EnBedehiTalabType.ReceiveCustomerAghsatat))
                {
                    // filter was replaced with a new object at the top if it was null, so these
                    // reads always reach a filter.
                    var f3 = new AghsatMFilter
                    {
                        DateFrom = filter?.Date1,
                        DateTo = filter?.Date2,
                    };
                    // Same source rule as for issued instalments: outside AppFilter only UnResid
                    // rows are requested.
                    if (enSource != ENSource.AppFilter)
                        f3.Status = EnAghsatMStatus.UnResid;
                    var lstMAghsat = await AghsatMBusiness.GetAllAsync(contextGuid, f3, token, tranName);
                    if (lstMAghsat != null)
                    {
                        // Uses the same inclusive bounds as the issued-instalment re-check.
                        // Example: Date1 = day 1 and Date2 = day 31 keep rows due on day 1 and on
                        // day 31.
                        if (filter.Date1 != null)
                            lstMAghsat = lstMAghsat.Where(w => w.DateSarResid >= filter.Date1.Value && w.DateSarResid <= filter.Date2.Value);
                        // Received instalments are added last, after issued instalments, so they
                        // end the combined list.
                        lst.AddRange(lstMAghsat.Select(p => new BedehiTalabReportBusiness(contextGuid, p)));
                    }
                }
                // Each search term narrows the list further, so a row must match every term. A
                // term matches when it appears in the bank name, tafsil name or number. Those
                // fields are lowercased before comparing; the term itself is used as
                // Text.SplitString returns it.
                if (!string.IsNullOrEmpty(filter.Search))
                {
                    // Text.SplitString turns the search text into terms. A null or empty result
                    // leaves the list untouched.
                    var parts = Text.SplitString(filter.Search);
                    if (parts?.Count > 0)
                    {
                        // Example: the search "melli 1234" gives two terms. A row stays only if
                        // "melli" is in one of its three fields and "1234" is in one of them,
                        // possibly a different field.
                        foreach (var item in parts)
                        {
                            // Blank or whitespace-only terms are skipped so they cannot match
                            // every row.
                            if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                                lst = lst.Where(x => (x.BankName?.ToLower().Contains(item) ?? false) ||
                                                     (x.TafsilName?.ToLower().Contains(item) ?? false) ||
                                                     x.Number.ToLower().Contains(item)
                                ).ToList();
                        }
                    }
                }

                // Checked with ?. because the search loop reassigns lst. An empty list skips the
                // price step.
                if (lst?.Count > 0)
                {
                    // The price range applies only when both bounds are given, and both bounds are
                    // inclusive. One bound on its own is ignored.
                    if (filter.FromPrice != null && filter.ToPrice != null)
                        lst = lst.Where(s => s.Price >= filter.FromPrice && s.Price <= filter.ToPrice).ToList();
                }

                // Access rights are checked last, against the Daramadhayeh system, after all other
                // filters have run.
                var res = await ApplyAccessAsync(contextGuid, lst, EnSystem.Daramadhayeh, token);
                // ApplyAccessAsync returns null on cancellation, and that becomes null here. The
                // returned list keeps the order in which the blocks above added rows.
                return res == null || !res.Any() ? null : res.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // After an error the method returns null rather than the partly built list.
                lst = null;
            }
            finally
            {
                // On the failure path lst is already null, so this leaves it null.
                lst = lst?.OrderBy(p => p.DateM).ToList();
            }

            // Reached only after an exception, because every other path returns from inside the
            // try.
            return lst;
        }
        /// <summary>
        /// Removes the types the current user may not see. With no current cashier, items are
        /// returned unfiltered. Cancellation returns null. A cashier without a user throws.
        /// </summary>
        private static async Task<IEnumerable<BedehiTalabReportBusiness>> ApplyAccessAsync(
            string contextGuid,
            IEnumerable<BedehiTalabReportBusiness> items,
            EnSystem system,
            CancellationToken token = default)
        {
            try
            {
                // The current cashier is looked up for this context. Its user's rights decide
                // which kinds stay visible.
                var curCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, "");
                // No cashier means no user rights to check, so everything is visible.
                if (curCashier == null)
                    return items;

                // Checked between the two awaits, so a cancellation stops before the user is
                // loaded.
                if (token.IsCancellationRequested)
                    return null;

                // Loads the user attached to the cashier. Its UserAccess groups are read below.
                var user = await curCashier.GetUserAsync(token, "");
                if (token.IsCancellationRequested)
                    return null;

                // This throw is caught below, logged and rethrown, so GetAllAsync's own catch
                // turns it into a null result.
                if (user == null)
                    throw new NullReferenceException("UserIs Null!!");
                // A single cheque right, Check_SeeList, hides received and issued cheques
                // together.
                if (!user.UserAccess.Check.Check_SeeList)
                    items = items?.Where(q =>
                        q.Type != EnBedehiTalabType.ReceiveCustomerCheque && q.Type !=
                        EnBedehiTalabType
                            .PardakhtSodorShodeCheque);
                // Each instalment direction has its own report right.
                if (!user.UserAccess.Aghsat.Aghsat_M_Report)
                    items = items?.Where(q => q.Type != EnBedehiTalabType.ReceiveCustomerAghsatat);

                // Aghsat_SH_Report controls issued instalments, separately from the
                // received-instalment right checked above.
                if (!user.UserAccess.Aghsat.Aghsat_SH_Report)
                    items = items?.Where(q => q.Type != EnBedehiTalabType.PardakhtSodorAghsatat);

                // The deferred Where chain is materialised here, inside the try. The Type getter
                // therefore runs once per row here, and any failure in it is logged and rethrown.
                items = items?.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown with throw alone, so the caller sees the original exception and stack
                // trace.
                throw;
            }

            // A cancellation that arrives during the filtering still returns null instead of the
            // list.
            if (token.IsCancellationRequested)
                return null;

            return items;
        }
        #endregion

        #region Methods       

        /// <summary>
        /// Returns the source's own description. On failure it returns an error text in place of
        /// throwing, so the UI always has a string to show.
        /// </summary>
        public async Task<string> GetUiDescriptionAsync()
        {
            try
            {
                // Each case awaits the GetUiDescriptionAsync of the matching source object. Type
                // guarantees that object is set.
                switch (Type)
                {
                    case EnBedehiTalabType.ReceiveCustomerCheque: return await ChequeM.GetUiDescriptionAsync();
                    case EnBedehiTalabType.PardakhtSodorShodeCheque: return await ChequeSh.GetUiDescriptionAsync();
                    case EnBedehiTalabType.ReceiveCustomerAghsatat: return await AghsatM.GetUiDescriptionAsync();
                    case EnBedehiTalabType.PardakhtSodorAghsatat: return await AghsatSh.GetUiDescriptionAsync();
                    // UnKnown lands here. The throw is caught below and turned into the error
                    // text.
                    default: throw new NotImplementedException($"type not defined! {Type}");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The returned text is a fixed Persian prefix followed by the exception message.
                return $"خطا در کد {e.Message}";
            }

        }
        #region report
        /// <summary>
        /// Builds the day-by-day report for the single type in filter.Type. An unmatched type or an
        /// empty source result gives null, not an empty list. Any other failure is logged and
        /// rethrown.
        /// </summary>
        public static async Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Stays null when filter.Type matches none of the four cases.
                IEnumerable<BedehiTalabModel> lst = null;
                // filter is read without a null check. A null filter throws here, and the catch
                // logs and rethrows it.
                switch (filter.Type)
                {
                    case EnBedehiTalabType.ReceiveCustomerCheque:
                        // Each source builds its own report rows from the same filter object, so
                        // BedehiTalabReportFilter must carry everything each source needs.
                        lst = await ReceptionCheckReportBusiness.GetAllReportAsync(contextGuid, filter, token, tranName);
                        break;
                    case EnBedehiTalabType.PardakhtSodorShodeCheque:
                        lst = await PardakhtCheckShReportBusiness.GetAllReportAsync(contextGuid, filter, token, tranName);
                        break;
                    case EnBedehiTalabType.ReceiveCustomerAghsatat:
                        lst = await AghsatMBusiness.GetAllReportAsync(contextGuid, filter, token, tranName);
                        break;
                    case EnBedehiTalabType.PardakhtSodorAghsatat:
                        lst = await AghsatShBusiness.GetAllReportAsync(contextGuid, filter, token, tranName);
                        break;
                    default:
                        break;
                }
                // Checked before gap filling, so the loop below always has at least one row.
                if (lst == null || !lst.Any()) return null;

                // Gap filling compares each row only with the row before it in the order the
                // source returned them. It therefore expects lst to arrive in ascending date
                // order. For each gap longer than one day it adds zero-count, zero-sum rows for
                // the missing days. Example: rows on day 10 and day 13 give diff.Days = 3, so rows
                // for day 11 and day 12 are added (i = 1, 2). Adjacent days (diff 1) and same-day
                // rows (diff 0) add nothing.
                BedehiTalabModel tmp = null;
                // New rows go into this copy, so the foreach over lst is never changed while it
                // runs.
                var res = lst?.ToList();
                // tmp holds the previous row. The first row only sets it and adds nothing.
                foreach (var r in lst)
                {
                    if (tmp == null) tmp = r;
                    else
                    {
                        // Both dates are turned back from Shamsi text to DateTime so the day
                        // difference can be measured. Only the date part that DateSh carries takes
                        // part.
                        var st = Calendar.ShamsiToMiladi(tmp.DateSh);
                        var en = Calendar.ShamsiToMiladi(r.DateSh);
                        // diff.Days counts whole days between the two rows' dates.
                        var diff = en - st;
                        // Rows out of date order give a negative diff, which adds nothing.
                        if (diff.Days > 1)
                        {
                            // i runs from 1 to diff.Days minus 1, so the two days that already
                            // have rows are not added again.
                            for (var i = 1; i < diff.Days; i++)
                            {
                                res.Add(new BedehiTalabModel
                                {
                                    Count = 0,
                                    Sum = 0,
                                    DateSh = Calendar.MiladiToShamsi(st.AddDays(i))
                                });
                            }
                        }
                        // tmp moves to the current row whether or not a gap was filled, so the
                        // next gap is measured from this row.
                        tmp = r;
                    }
                }
                // The final order comes from comparing DateSh as strings. This matches date order
                // only while every DateSh has the same fixed-width format.
                return res?.OrderBy(q => q.DateSh)?.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown unchanged, so callers of the report see the failure, unlike
                // GetAllAsync, which returns null.
                throw;
            }
        }
        #endregion

        #endregion

        #region Calls
        /// <summary>
        /// Bouncing serves both cheque directions, each through its own operation service. For any
        /// other Type nothing is called and an empty result is returned.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BargashtZadanEvent(BedehiTalabEventArgs e)
        {
            // res starts empty. AddReturnedValue records either the service result or the caught
            // exception into it.
            var res = new ReturnedSaveFuncInfo();
            // A null argument throws before the try, so it reaches the caller instead of being
            // folded into the result.
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                // Type is worked out again on each check, so both branches read the source fields
                // as they are now.
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                {
                    // The issued-cheque config carries only the cheque Guid, the event date and
                    // SanadNo.
                    var config = new ChequeShOperationConfig
                    {
                        ChequeGuid = Guid,
                        DateM = e.DateM,
                        SanadNo = e.SanadNo
                    };
                    res.AddReturnedValue(await ChequeShOperationBusiness.BargashtZadanAsync(ContextGuid, config));
                }
                else if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                {
                    // The received-cheque config adds e.TafsilGuid as DebitTafsilGuid.
                    var config = new ChequeMOperationConfig
                    {
                        SanadNo = e.SanadNo,
                        DateM = e.DateM,
                        ChequeGuid = Guid,
                        DebitTafsilGuid = e.TafsilGuid
                    };
                    res.AddReturnedValue(await ChequeMOperationBusiness.BargashtZadanAsync(ContextGuid, config));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Failures are logged and returned inside the result, so the caller must check the
                // result rather than catch exceptions. The same applies to every handler below.
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Cancellation follows the same two-way pattern as bouncing, calling EbtalAsync on the
        /// matching service. Other types call nothing and get an empty result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BatelKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                // Issued cheques call ChequeShOperationBusiness.EbtalAsync with only the default
                // arguments.
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                {
                    var config = new ChequeShOperationConfig
                    {
                        ChequeGuid = Guid,
                        DateM = e.DateM,
                        SanadNo = e.SanadNo
                    };
                    res.AddReturnedValue(await ChequeShOperationBusiness.EbtalAsync(ContextGuid, config));
                }
                else if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                {
                    var config = new ChequeMOperationConfig
                    {
                        SanadNo = e.SanadNo,
                        DateM = e.DateM,
                        ChequeGuid = Guid,
                        DebitTafsilGuid = e.TafsilGuid
                    };
                    // Only the received-cheque cancellation passes the Daramadhayeh system
                    // explicitly.
                    res.AddReturnedValue(await ChequeMOperationBusiness.EbtalAsync(ContextGuid, config, default, "", EnSystem.Daramadhayeh));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Handlers from here to the reception Odat pair are received-cheque operations. Each
        /// refuses an issued cheque with InvalidOperationException, which is returned in the
        /// result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VagozarKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                // Only issued cheques are refused here. Received cheques, and any other Type, go
                // on to build the config.
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Wired from the Created state, where its action parameters name
                // HesabType.Khazaneh.
                res.AddReturnedValue(await ChequeMOperationBusiness.VagozarKardanAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Cashing handler. It is wired from the Created state, where its action parameters name
        /// HesabType.Naghd.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_NaghdKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();

                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls NaghdKardanAsync with the same four config fields as the other
                // received-cheque operations.
                res.AddReturnedValue(await ChequeMOperationBusiness.NaghdKardanAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from vagozarshode. The service method it calls is BargashtiToBeforeStateAsync,
        /// whose name differs from the operation code.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BargashtiToExEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                res.AddReturnedValue(await ChequeMOperationBusiness.BargashtiToBeforeStateAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from vagozarshode as the OdatBargashti action.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_OdatBargashtiEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls OdatBargashtiAsync with the debit tafsil taken from the event.
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatBargashtiAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the bargashti state as the OdatKharjShodeh action.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_OdatKharjShodeEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls OdatKharjShodeAsync on the received-cheque service.
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatKharjShodeAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the VagozarKardan state as the VosolKardan action.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VosolKardanEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls VosolKardanAsync. Its reverse, VosolToVagozar, is offered once the cheque
                // reaches the VosolKardan state.
                res.AddReturnedValue(await ChequeMOperationBusiness.VosolKardanAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from VagozarKardan and reverses the transfer back to Mojod.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VagozarToMojodEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls VagozarToMojodAsync with the event's tafsil as DebitTafsilGuid.
                res.AddReturnedValue(await ChequeMOperationBusiness.VagozarToMojodAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the NaghdKardan state as its only action.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_NaghdToMojodEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls NaghdToMojodAsync on the received-cheque service.
                res.AddReturnedValue(await ChequeMOperationBusiness.NaghdToMojodAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the batelshode state as its only action.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BatelToMojodEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls BatelToMojodAsync, the reverse of the received-cheque cancellation.
                res.AddReturnedValue(await ChequeMOperationBusiness.BatelToMojodAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the VosolKardan state and steps the cheque back to the transferred state.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_VosolToVagozarEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                    DebitTafsilGuid = e.TafsilGuid
                };
                // Calls VosolToVagozarAsync on the received-cheque service.
                res.AddReturnedValue(await ChequeMOperationBusiness.VosolToVagozarAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the received cheque's Odat state.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_ReceptionEntezamiOdatEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                // The Entezami Odat pair sends no DebitTafsilGuid, unlike the other
                // received-cheque operations.
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                };
                // Calls ChequeMOperationBusiness.OdatEntezamiAsync, the received-cheque version of
                // the Entezami Odat step.
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatEntezamiAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the received cheque's OdatEntezami state as the step back.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_ReceptionEntezamiOdatToMojoEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.PardakhtSodorShodeCheque)
                    throw new InvalidOperationException();
                var config = new ChequeMOperationConfig
                {
                    SanadNo = e.SanadNo,
                    DateM = e.DateM,
                    ChequeGuid = Guid,
                };
                // Calls OdatEntezamiToMojodAsync, the reverse of the Entezami Odat step.
                res.AddReturnedValue(await ChequeMOperationBusiness.OdatEntezamiToMojodAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Handlers from here on are issued-cheque operations. Each refuses a received cheque. They
        /// build a ChequeShOperationConfig, which carries no tafsil from the event.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_PardakhtShodeToPardakhtaniEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                // Only received cheques are refused. Any other Type goes on to the issued-cheque
                // service.
                if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                    throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo
                };
                // Wired from the PardakhtShode state as its only action.
                res.AddReturnedValue(await ChequeShOperationBusiness.PardakhtShodeToPardakhtaniAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the Saremayeh state as the ElamPardakht action.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_ElamPardakhtEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                    throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo
                };
                // Calls ElamPardakhtAsync. Its reverse is offered once the cheque reaches
                // PardakhtShode.
                res.AddReturnedValue(await ChequeShOperationBusiness.ElamPardakhtAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the Ebtal state. The service method it calls is EbtalToPardakhtaniAsync.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BatelShodeToPardakhtaniEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                    throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo
                };
                res.AddReturnedValue(await ChequeShOperationBusiness.EbtalToPardakhtaniAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the issued cheque's Bargashti state as its only action.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_BargashtiToPardakhtaniEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                    throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo
                };
                // Calls BargashtiToPardakhtaniAsync on the issued-cheque service.
                res.AddReturnedValue(await ChequeShOperationBusiness.BargashtiToPardakhtaniAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Wired from the issued cheque's OdatEntezami state under the ReceptionEntezamiOdat
        /// operation code.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_PardakhtEntezamiOdatEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                    throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo
                };
                // Calls ChequeShOperationBusiness.OdatEntezamiAsync, the issued-cheque version of
                // the same step.
                res.AddReturnedValue(await ChequeShOperationBusiness.OdatEntezamiAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Builds the same config as the other issued-cheque handlers: the cheque Guid, the event
        /// date and SanadNo only.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> BedehiTalabReportBusiness_PardakhtEntezamiOdatToMojodEvent(BedehiTalabEventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            if (e == null) throw new ArgumentNullException(nameof(e));
            try
            {
                if (Type == EnBedehiTalabType.ReceiveCustomerCheque)
                    throw new InvalidOperationException();
                var config = new ChequeShOperationConfig
                {
                    ChequeGuid = Guid,
                    DateM = e.DateM,
                    SanadNo = e.SanadNo
                };
                // This handler is wired to the issued cheque's Pardakhtani state, and it calls the
                // Odat-to-Pardakhtani Entezami operation.
                res.AddReturnedValue(await ChequeShOperationBusiness.OdatToPardakhtaniEntezamiAsync(ContextGuid, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion
    }
}
