/*
 * Holds one send-to-friend record with sender details, message and SMS fields, tied to a context
 * by the GUID given to the constructor. Each text setter stores the result of Text.FixString
 * directly, with no empty-string fallback. DateSh is recomputed on every read, and Status starts
 * as true.
 */
using System;
using PacketParser;
using PacketParser.Entities;

namespace EntityCache.Business
{
    public class Send2FriendBusiness : Serializable<Send2FriendBusiness>, ISend2Friend
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        public Guid CustomerGuid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Not stored: each read converts the current DateM with Calendar.MiladiToShamsi, so it
        /// follows any later change to DateM.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        private string _email;

        public string Email
        {
            get => _email;
            // Null is handed to Text.FixString as is, and its result is stored without any
            // fallback; the other text setters here do the same.
            set => _email = Text.FixString(value);
        }

        private string _family;

        public string Family
        {
            get => _family;
            set => _family = Text.FixString(value);
        }

        public short Gender { get; set; }

        private string _ip;

        public string Ip
        {
            get => _ip;
            set => _ip = Text.FixString(value);
        }

        private string _message;

        public string Message
        {
            get => _message;
            set => _message = Text.FixString(value);
        }

        private string _mob;

        public string Mob
        {
            get => _mob;
            set => _mob = Text.FixString(value);
        }

        private string _name;

        public string Name
        {
            get => _name;
            set => _name = Text.FixString(value);
        }

        public long SmsId { get; set; }
        public short SmsSt { get; set; }
        public int Type { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// A new record starts with Status true until a caller sets it otherwise.
        /// </summary>
        public bool Status { get; set; } = true;

        public Send2FriendBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
