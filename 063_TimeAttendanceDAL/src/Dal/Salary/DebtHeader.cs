/*
 * Builds a display summary of one agreed deduction. The summary holds the person's name, the
 * account title, the amounts and the creation date. GetAsync awaits the two text lookups one after
 * the other, then copies the three plain values. Any failure is logged and rethrown, so callers
 * never receive a half-filled header.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.Salary;

[Serializable, DoNotPruneType]
public class DebtHeader {
    public string FullName { get; set; }
    public string HesabTitle { get; set; }
    public decimal AmountPayable { get; set; }
    public decimal MonthlyInstallment { get; set; }
    public DateTime DateCreatedM { get; set; }
    /// <summary>
    /// Computed from DateCreatedM on every read and never stored, so setting DateCreatedM changes
    /// it at once.
    /// </summary>
    public string DateCreatedCalture => Calendar.MiladiToCalture(DateCreatedM);

    public string ContextGuid { get; private set; }

    public DebtHeader(string contextGuid) {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// The name lookup must finish before the title lookup starts; if either throws, the header is
    /// not returned.
    /// </summary>
    public static async Task<DebtHeader> GetAsync(string contextGuid, AgreedDeduction agreedDeduction, CancellationToken token = default) {
        try {
            DebtHeader ret = new(contextGuid);
            ret.FullName = await agreedDeduction.GetFullNameAsync(token);
            ret.HesabTitle = await agreedDeduction.GetHesabTitleAsync(token);
            ret.AmountPayable = agreedDeduction.AmountPayable;
            ret.MonthlyInstallment = agreedDeduction.MonthlyInstallment;
            ret.DateCreatedM = agreedDeduction.DateCreatedM;

            return ret;
        } catch (Exception ex) {
            Log.Error(ex, "");
            throw;
        }
    }
}
