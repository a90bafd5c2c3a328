/*
 * Row types for cheque operation reports, plus a small parameter holder. The abstract base carries
 * the shared row fields and leaves the old and new state text to subclasses.
 * ChequeShOperationReportBusiness produces that text from ENCheckSHStatus values.
 * BedehiTalabParams holds two options that are set only through its constructor.
 */
using PacketParser;
using PacketParser.Entities;
using System;

namespace EntityCache.Business.Accounting.Cheque
{
    public abstract class ChequeOperationReportBase
    {
        public Guid Guid { get; set; }
        public Guid GuidCheque { get; set; }
        public abstract string OldStateStr { get; }
        public abstract string NewStateStr { get; }
        public decimal Price { get; set; }
        public string TafsilName { get; set; }
        public string Number { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed from DateM on every read and never stored, so changing DateM changes this value
        /// too.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
        public int SanadNO { get; set; }
        public short Ordinal { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        /// <summary>
        /// The Tafsil guids are nullable while the Moein guids are not, so a row may carry Moein
        /// accounts without Tafsil ones.
        /// </summary>
        public Guid? DebitTafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
    }

    /// <summary>
    /// Display text for both states comes from the ENCheckSHStatus values through
    /// PacketParser.Utilities.GetDisplay.
    /// </summary>
    public class ChequeShOperationReportBusiness : ChequeOperationReportBase
    {
        public ENCheckSHStatus? OldState { get; set; }
        /// <summary>
        /// A null OldState gives an empty string instead of calling GetDisplay, so rows with no
        /// earlier state show a blank.
        /// </summary>
        public override string OldStateStr =>
            OldState == null ? "" : PacketParser.Utilities.GetDisplay(OldState.Value);

        public ENCheckSHStatus NewState { get; set; }
        public override string NewStateStr => PacketParser.Utilities.GetDisplay(NewState);
    }

    public class BedehiTalabParams
    {
        public bool IsTasfsilGuidRequered { get; private set; }
        public HesabType? TafsilType { get; private set; }
        /// <summary>
        /// Both arguments are optional, and the private setters keep the values fixed after
        /// construction.
        /// </summary>
        public BedehiTalabParams(bool tafsilReq = false, HesabType? hType = null)
        {
            try
            {
                IsTasfsilGuidRequered = tafsilReq;
                TafsilType = hType;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
    }
}
