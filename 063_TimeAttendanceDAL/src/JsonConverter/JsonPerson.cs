/*
 * Plain data shape of a person record. Most text fields start as empty strings and most numbers
 * start as 0, so a new instance has few nulls. The dates start at the current time or at
 * DateTime.MaxValue instead of being left unset.
 */
using System;
using PacketParser.Entities;

namespace TimeAttendanceDAL.JsonConverter
{
    public class JsonPerson
    {
        /// <summary>
        /// No code in this class assigns ID, so a newly constructed instance reports 0.
        /// </summary>
        public int ID { get; private set; } = 0;
        public short GroupID { get; set; } = 0;
        public short TitleID { get; set; } = 0;
        public string FullCode { get; set; } = "";
        public short Type { get; set; } = 0;
        public string Name { get; set; } = "";
        public string Family { get; set; } = "";
        public string FullName { get; set; } = "";
        public string FatherName { get; set; } = "";

        public long CodeTafsil { get; set; }

        public long CodeMoein { get; set; }
        /// <summary>
        /// Unlike the neighbouring strings, UserName has no initializer and starts as null.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// DateTime.Now is read each time an instance is constructed, so every new person carries
        /// its own creation moment.
        /// </summary>
        public DateTime DateMStartWork { get; set; } = DateTime.Now;
        /// <summary>
        /// Finish date and birthday both start at DateTime.MaxValue rather than at a real date.
        /// </summary>
        public DateTime DateMFinishW { get; set; } = DateTime.MaxValue;
        public DateTime DateMBirthday { get; set; } = DateTime.MaxValue;
        public string CodeMeli { get; set; } = "";
        public string ZipCode { get; set; } = "";
        public string Mob1 { get; set; } = "";
        public string Mob2 { get; set; } = "";
        public string Tel1 { get; set; } = "";
        public string Tel2 { get; set; } = "";
        public string Adress { get; set; } = "";
        public bool ST { get; set; } = true;
        public Guid GUID { get; set; } = Guid.Empty;
        public int HID { get; set; } = 0;
        public short HType { get; set; } = 0;
        /// <summary>
        /// Picture path and picture object start as null, not empty.
        /// </summary>
        public string PicPath { get; set; } = null;
        public object Pic { get; set; } = null;
        public string Description { get; set; } = "";
        public string SodorSH { get; set; } = "";
        public string NOBimeh { get; set; } = "";
        public string MTavalod { get; set; } = "";
        public short EisarID { get; set; } = 0;
        public string SHSH { get; set; } = "";
        public string SerialSH { get; set; } = "";
        public short Jensiat { get; set; } = 0;
        public string MadrakTahsili { get; set; } = "";
        public bool Check { get; set; } = false;
        public ServerStatusForClient sentToServerStatus { get; set; }
    }
}
