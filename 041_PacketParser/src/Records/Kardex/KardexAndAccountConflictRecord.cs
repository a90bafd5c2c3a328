/*
 * Holds one row comparing Account with KardexAccount for a TafsilName on DateM; Conflict is stored
 * as assigned, not computed here.
 */
using System;

namespace PacketParser.Records.Kardex;

public record KardexAndAccountConflictRecord
{
    public DateTime DateM { get; set; }
    public string DateSh => PacketParser.Calendar.MiladiToCalture(DateM);
    public string TafsilName { get; set; }
    public decimal Account { get; set; }
    public decimal KardexAccount { get; set; }
    public decimal Conflict { get; set; }
}
