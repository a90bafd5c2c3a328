/*
 * Maps a department record to the Adv_Department table, keyed by Guid. The chat list and chat city
 * settings each exist in two forms. One is a typed object used in memory. The other is a string,
 * ChatData or ChatCityData, and the string is the only form stored.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Settings.Advertise;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Advertise
{
    [Table("Adv_Department")]
    public class AdvDepartment: IAdvDepartment
    {
        #region IHasGuid
        [Key]
        public Guid Guid { get; set; }
        #endregion

        #region IntSync
        public DateTime Modified { get; set; }
        #endregion

        [MaxLength(250)]
        public string Title { get; set; }
        /// <summary>
        /// Neither mapped to a column nor written by Newtonsoft.Json, and nothing in this class
        /// fills it from ChatData or writes it back. A value set only here is lost on save.
        /// </summary>
        [NotMapped,JsonIgnore]
        public AdvDepartmentChatList ChatList { get; set; }
        public string ChatData { get; set; }
        public bool IsSendChat { get; set; }
        /// <summary>
        /// Has no initializer, unlike the other advertise entities, so a new department starts with
        /// Status false.
        /// </summary>
        public bool Status { get; set; }
        public string Description { get; set; }
        public int ChatCount { get; set; }
        [NotMapped, JsonIgnore]
        public AdvDepartmentChatCity ChatCity { get; set; }
        public string ChatCityData { get; set; }
    }
}
