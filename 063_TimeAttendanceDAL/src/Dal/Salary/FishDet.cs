using System;

namespace TimeAttendanceDAL.Dal.Salary
{
    /// <summary>
    /// One line of a pay slip in its row form (table FishDet): the pay account, its kind, the
    /// amount paid (Credit) or deducted (Debit), the value before the formula ran and a note.
    /// FishDetJson.FishDetToNew turns it into the slip's JSON line.
    /// </summary>
    [Serializable]
    public partial class FishDet
    {
        public int HesabId { get; set; }
        public string Name { get; set; } = "";
        public short Type { get; set; }
        public decimal Credit { get; set; }
        public decimal Debit { get; set; }
        public decimal TmpValue { get; set; }
        public string Description { get; set; } = "";
        public bool IsDecrease { get; set; }
    }
}
