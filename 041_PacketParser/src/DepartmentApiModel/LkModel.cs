/*
 * Request body with a required Lk list, optional Tafsil Guids, an expiry range whose end may be
 * null, credentials and an LkSearial string. Required rejects empty strings, so leaving UserName
 * or Password at their defaults fails validation.
 */
using PacketParser.Entities.Department;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.DepartmentApiModel
{
    public class LkModel
    {
        [Required]
        public List<WebLkInfo> Lk { get; set; }
        public List<Guid> TafsilGuid { get; set; }

        [DataType(DataType.DateTime)]
        public DateTime BeginExpireDate { get; set; }
        public DateTime? EndExpireDate { get; set; }

        [Required]
        public string UserName { get; set; } = "";
        [Required]
        public string Password { get; set; } = "";
        public string LkSearial { get; set; } = "";
    }
}
