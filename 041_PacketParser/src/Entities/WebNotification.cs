/*
 * A serializable notification record holding a title, a message, an action code with two free text
 * parameters, and its dates. Its two helpers turn a short action code into either the display text
 * or the enum name of NotificationActions; if that fails, they log the error and return
 * "Error(n)".
 */
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// A notification of a department, for one app and user or (AppId, UserId null) for all.
    /// </summary>
    [Serializable]
    public class WebNotification : Serializable<WebNotification>, INotification
    {
        public Guid Id { get; set; }
        public short DepId { get; set; }
        public short? UserId { get; set; }
        public int? AppId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public short Action { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Computed from DateM through Calendar.MiladiToCalture on every read, so it has no setter
        /// and always follows DateM.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        /// <summary>
        /// Each new instance gets a fresh Guid unless one is assigned.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((NotificationActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // Casting a short to an enum does not check that the value is defined, so an
                // undefined action such as 99 prints as "99".
                return ((NotificationActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
    }
}
