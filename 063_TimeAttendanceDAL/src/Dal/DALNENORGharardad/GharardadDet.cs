using System;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    /// <summary>
    /// A contract's pay line in the older form, its value as credit or debit; FormulaList.GharardadDetToNew turns it into
    /// the GharardadDetNew line the contract now holds.
    /// </summary>
    [Serializable]
    public class GharardadDet
    {
        public int HesabId { get; set; }
        public string Name { get; set; } = "";
        public decimal Credit { get; set; }
        public decimal Debit { get; set; }
        public short Order { get; set; }
        public string Desc { get; set; } = "";
        public decimal Account { get; set; }
        public bool IsDecrease { get; set; }
    }
}
