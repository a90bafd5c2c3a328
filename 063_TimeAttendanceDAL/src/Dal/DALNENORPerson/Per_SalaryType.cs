using System;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    /// <summary>
    /// نوع حقوق: the salary kinds (monthly, daily, hourly) a contract's SalaryType points at; the contract window's list
    /// reads them as the other lookup tables are read.
    /// </summary>
    [Serializable]
    public class Per_SalaryType : PersonLookupRow<Per_SalaryType, Int16>
    {
        public Per_SalaryType(string contextGuid) : base(contextGuid) { }
    }
}
