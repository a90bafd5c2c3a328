/*
 * Holds one debit/credit amount pair with a description.
 */
namespace TimeAttendanceDAL.Dal.Salary
{
     public class HesabDet
    {
        public decimal debit { get; set; }
        public decimal credit { get; set; }
        public string desc { get; set; }
    }
}
