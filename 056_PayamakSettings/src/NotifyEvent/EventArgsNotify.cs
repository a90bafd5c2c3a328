/*
 * Carries one user notification: message, title, severity, display seconds, related object id and
 * time of occurrence. It also offers read-only helpers for a severity label, a converted date
 * string and an HH:mm time. An instance can be built from values, as ReadSettings does on a
 * disconnect, or from a SqlDataReader row. When reading a row, each column is copied only if it is
 * not DBNull, so the defaults (St true, SmsBox status, the creation time) survive null columns.
 */
using System;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.Entities;


namespace PayamakSettings.NotifyEvent
{
    public class EventArgsNotify : EventArgs
    {
        public int Id { get; private set; }
        public string Message { get; set; }
        public string Title { get; set; }
        public int ObjectId { get; set; }
        public NotificationEnum NotificationEnum { get; set; }
        public string NotificationEnumDesc => NotificationEnum.GetDisplay();
        public Int16 Secounts { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        /// <summary>
        /// 24-hour hours and minutes of DateM, e.g. 14:05.
        /// </summary>
        public string Time
        {
            get { return (DateM).ToString("HH:mm"); }
        }
        public bool St { get; set; } = true;
        public EventNotifyEnumType StatusNotify { get; set; } = EventNotifyEnumType.SmsBox;
        public DateTime DateM { get; set; } = DateTime.Now;
        public bool Check { get; set; } = false;
        public EventArgsNotify()
        {

        }
        /// <summary>
        /// secounts defaults to 3. Id stays 0 for objects built this way.
        /// </summary>
        public EventArgsNotify(int objId, string message, string title, NotificationEnum notificationEnum, short secounts = 3)
        {
            try
            {
                Message = message;
                Title = title;
                NotificationEnum = notificationEnum;
                Secounts = secounts;
                ObjectId = objId;
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public EventArgsNotify(SqlDataReader dr)
        {
            LoadData(dr);
        }

        /// <summary>
        /// The unboxing casts need exact column types: int for ID and ObjectId, smallint for
        /// Secounts, bit for ST. A type mismatch or a missing column throws, is logged, and leaves
        /// the later fields at their defaults.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["ID"] != DBNull.Value)
                    Id = (int)dr["ID"];

                if (dr["Message"] != DBNull.Value)
                    Message = dr["Message"].ToString();

                if (dr["Title"] != DBNull.Value)
                    Title = dr["Title"].ToString();


                if (dr["ObjectId"] != DBNull.Value)
                    ObjectId = (int)dr["ObjectId"];


                if (dr["NotificationEnum"] != DBNull.Value)
                    NotificationEnum = (NotificationEnum)dr["NotificationEnum"];

                if (dr["Secounts"] != DBNull.Value)
                    Secounts = (short)dr["Secounts"];

                if (dr["ST"] != DBNull.Value)
                    St = (Boolean)dr["ST"];

                if (dr["DateM"] != DBNull.Value)
                    DateM = (DateTime)dr["DateM"];

                if (dr["StatusNotify"] != DBNull.Value)
                    StatusNotify = (EventNotifyEnumType)dr["StatusNotify"];
            }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
