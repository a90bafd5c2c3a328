/*
 * Wraps one row of the SMSTemplate table. The id constructor copies a row read through
 * DAL.SMSTemplate.SelectRow into the properties. SaveAsync inserts the template when ID is 0 and
 * updates it otherwise, and Delete removes the row by ID. GetAll returns the whole table for
 * binding.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    /// <summary>
    /// A message template (SMSTemplate table), read and saved through DAL.SMSTemplate; the template list binds the
    /// table GetAll gives and filters it by title.
    /// </summary>
    public class SMSTemplate
    {
        public SMSTemplate(string title)
        {
            Title = title;
        }

        public SMSTemplate(int id)
        {
            var ds = DAL.SMSTemplate.SelectRow(id);
            // When no row has this id, the object keeps its initial values: ID 0, empty strings,
            // the current time and Status true. A later SaveAsync on it therefore takes the insert
            // branch.
            if (ds.SMSTemplate.Count == 0) return;
            var row = ds.SMSTemplate[0];
            ID = row.ID;
            Title = row.Title;
            Content = row.Content;
            DateRegister = row.DateRegister;
            GroupName = row.GroupName;
            Count = row.Count;
            Status = row.Status;
        }

        public int ID { get; set; }
        public string Title { get; set; } = "";
        public string Content { get; set; } = "";
        public DateTime DateRegister { get; set; } = DateTime.Now;
        public string GroupName { get; set; } = "";
        public int Count { get; set; }
        public bool Status { get; set; } = true;

        /// <summary>
        /// If the returned set has no table named SMSTemplate, this returns the empty SMSTemplate
        /// table of a new DSSMS, so callers get a table and not null.
        /// </summary>
        public static DataTable GetAll() => DAL.SMSTemplate.SelectAll().Tables["SMSTemplate"] ?? new DSSMS().SMSTemplate;

        public Task<bool> SaveAsync(CancellationToken token)
        {
            // The token only reaches Task.Run, so it can stop the work from starting but does not
            // cancel a database call that is already running.
            return Task.Run(() =>
            {
                // The converted date is passed next to DateRegister, so both forms of the
                // registration date are sent in the same insert or update.
                var persian = PacketParser.Calendar.MiladiToShamsi(DateRegister);
                var result = ID == 0
                    ? DAL.SMSTemplate.InsertRow(Title, Content, DateRegister, persian, GroupName, Count, 0, 0, Status)
                    : DAL.SMSTemplate.UpdateRow(ID, Title, Content, DateRegister, persian, GroupName, Count, 0, 0, Status);
                // A result above zero counts as saved; 0 or a negative result gives false.
                return result > 0;
            }, token);
        }

        public bool Delete()
        {
            try
            {
                DAL.SMSTemplate.DeleteRow(ID);
                // True means DeleteRow returned without throwing; it does not say whether a row
                // with this ID existed.
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
    }
}
