/*
 * Flat copy of a salary-slip line for reports, tagged with the slip number it belongs to. The
 * constructor copies the line's values once. Because FishDetJson rounds Debit and TmpValue on
 * read, those two arrive here already rounded, while Credit arrives unrounded. This class then
 * stores and returns every value exactly as given. TotalPayable and Type are not taken from the
 * source and stay at their defaults unless set later.
 */
using System;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.Salary;

[Serializable, DoNotPruneType]
public class FishDetJsonForHoghoghReport {
    private short _typeAccount;
    public int HesabId { get; set; }
    public int FishNo { get; set; }
    public decimal Debit { get; set; }
    public decimal Credit { get; set; }
    public decimal TmpValue { get; set; }
    public short TypeAccount {
        get {
            // Same fallback as FishDetJson, but it only applies if Type is set afterwards. The
            // constructor already assigns TypeAccount from the source.
            if (_typeAccount == 0 && Type > 0)
                _typeAccount = Type;

            return _typeAccount;
        }
        set => _typeAccount = value;
    }

    public short Type { get; set; }
    public bool IsDecrease { get; set; }
    public int Privilege { get; set; }
    public decimal TotalPayable { get; set; }
    public decimal RemainingBeforeBill { get; set; }
    public DateTime StartMounthPayM { get; set; }
    public bool Taxable { get; set; }
    public bool Insurance { get; set; }
    public bool DisableCompute { get; set; }
    public string Description { get; set; } = "";
    public string Name { get; set; } = "";
    public string Formula { get; set; } = "";

    public FishDetJsonForHoghoghReport(FishDetJson fishDetJson, int fishNo) {
        // Reading the source's TypeAccount may resolve its Type fallback, so the copied value is
        // the resolved account type.
        TypeAccount = fishDetJson.TypeAccount;
        Credit = fishDetJson.Credit;
        Debit = fishDetJson.Debit;
        Description = fishDetJson.Description;
        DisableCompute = fishDetJson.DisableCompute;
        Formula = fishDetJson.Formula;
        Insurance = fishDetJson.Insurance;
        HesabId = fishDetJson.HesabId;
        IsDecrease = fishDetJson.IsDecrease;
        Name = fishDetJson.Name;
        Privilege = fishDetJson.Privilege;
        RemainingBeforeBill = fishDetJson.RemainingBeforeBill;
        StartMounthPayM = fishDetJson.StartMounthPayM;
        Taxable = fishDetJson.Taxable;
        TmpValue = fishDetJson.TmpValue;
        // fishNo comes only from the caller; the source row carries no slip number.
        FishNo = fishNo;
    }
}
