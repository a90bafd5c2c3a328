/*
 * Summarizes installment counts and sums for one TafsilGuid and derives two balances from them on
 * each read.
 */
using System;

namespace PacketParser.Records.TafsilRecords;

public record TafsilInstallmentsRecord
{
    public Guid TafsilGuid { get; set; }
    public string TafsilName { get; set; }
    public decimal Account { get; set; }
    public decimal AghsatMCount { get; set; }
    public decimal AghsatMSum { get; set; }
    public decimal AghsatShCount { get; set; }
    public decimal AghsatShSum { get; set; }
    public decimal SumAghsat => this.AghsatShSum - this.AghsatMSum;
    /// <summary>
    /// Example: Account 1000, AghsatShSum 500 and AghsatMSum 200 give SumAghsat 300 and
    /// AccountWithAghsat 700.
    /// </summary>
    public decimal AccountWithAghsat => this.Account - this.SumAghsat;
}
