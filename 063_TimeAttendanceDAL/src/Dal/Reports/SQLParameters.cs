/*
 * Pairs SQL parameter names with Persian display labels and builds a fixed list of six pairs.
 * GetAll logs any exception through WebErrorLog and returns an empty list rather than throwing.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Dal.Reports
{
    public class SQLParameters
    {
        public string Name { get; set; } = "";
        public string FaName { get; set; } = "";
        public SQLParameters(string Name, string FaName)
        {
            this.Name = Name;
            this.FaName = FaName;
        }
        public static List<SQLParameters> GetAll()
        {
            try
            {
                List<SQLParameters> list = new List<SQLParameters>();
                // Each Name ends with @ instead of starting with it, and the list keeps the order
                // of these Add calls.
                list.Add(new SQLParameters("DateM1@", "تاریخ شروع"));
                list.Add(new SQLParameters("DateM2@", "تاریخ پایان"));
                list.Add(new SQLParameters("KhedmatID@", "ردیف محل خدمت"));
                list.Add(new SQLParameters("PersonID@", "ردیف پرسنل"));
                list.Add(new SQLParameters("ListID@", "ردیف های پرسنل"));
                list.Add(new SQLParameters("GroupID@", "ردیف گروه پرسنل"));
                return list;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new List<SQLParameters>();
            }
        }
    }
}
