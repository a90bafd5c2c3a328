/*
 * Holds contract settings for one context, defaulting to monthly type, a one-month span from
 * creation time, 100 hours and no days selected.
 */
using System;
using TimeAttendanceDAL.Enums;

namespace TimeAttendanceDAL.Dal.DALNENORClub
{
    public class Club
    {
        public Club(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        
        public EnumsHoghogh.EnumkarkardSt  ContractType { get; set; } =EnumsHoghogh.EnumkarkardSt.Monthly;
        public DateTime ContractStartDate { get; set; } =DateTime.Now;
        public DateTime ContractEndDate { get; set; } = DateTime.Now.AddMonths(1);
        public decimal ContractHour { get; set; } =100;
        public bool[] ContractDays = new bool[7];

        public string ContextGuid { get; }
    }
}
