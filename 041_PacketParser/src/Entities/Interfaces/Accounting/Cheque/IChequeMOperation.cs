/*
 * Records one state change of a cheque typed by ENUMCheck. It carries the cheque, the debit and
 * credit Moein and Tafsil keys, the old and new state, the Sanad number and state, and an optional
 * Document kind and Guid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Cheque
{
  public interface IChequeMOperation : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
  {
    DateTime DateM { get; set; }
    Guid CashierGuid { get; set; }
    int SanadNO { get; set; }
    SanadSt SanadSt { get; set; }
    DateTime DateSabt { get; set; }
    bool? Avale2re_Transfer { get; set; }
    Guid GuidCheque { get; set; }
    Guid CreditMoeinGuid { get; set; }
    Guid? CreditTafsilGuid { get; set; }
    Guid DebitMoeinGuid { get; set; }
    Guid? DebitTafsilGuid { get; set; }
    short Ordinal { get; set; }
    /// <summary>
    /// OldState is nullable while NewState is not, so an operation may carry no earlier state.
    /// </summary>
    ENUMCheck? OldState { get; set; }
    ENUMCheck NewState { get; set; }
    bool? IsDebitTafsilAffective { get; set; }
    bool? IsCreditTafsilAffective { get; set; }
    string Description { get; set; }
    Document? AsType { get; set; }
    Guid? AsGuid { get; set; }
    bool IsSanadAffective { get; set; }
    /// <summary>
    /// StatusId is short, the same type IHasSanadStatusReport uses.
    /// </summary>
    short StatusId { get; set; }
    DateTime? DateUtc { get; set; }
  }
}
