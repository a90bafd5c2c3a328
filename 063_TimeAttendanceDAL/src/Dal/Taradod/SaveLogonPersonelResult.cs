/*
 * Holds the outcome of saving logon records: how many were saved, their ids and the device ids
 * involved; both lists start empty.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public class SaveLogonPersonelResult
    {
        public int CountSavedLogs { get; set; }
        public List<int> SavedLogIds { get; set; } = new List<int>();
        public List<int> deviceIds { get; set; } = new List<int>();
    }
}
