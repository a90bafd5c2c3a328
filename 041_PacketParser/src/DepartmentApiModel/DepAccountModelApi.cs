/*
 * Holds the data shapes for a department login: an incoming credential form checked by data
 * annotations, and a login state carrying a department ID and an EnLoginResult.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.DepartmentApiModel
{
    public class AdminLoginModel
    {
        [Required]
        [DataType(DataType.Text)]
        public String Username { get; set; }
        [Required]
        [DataType(DataType.Password)]
        public String Password { get; set; }

        /// <summary>
        /// With no Required attribute, model validation still passes when AdminUsername and
        /// AdminPassword are left empty.
        /// </summary>
        [DataType(DataType.Text)]
        public String AdminUsername { get; set; }

        [DataType(DataType.Password)]
        public String AdminPassword { get; set; }
    }

    public class ApiLoginStateDep
    {
        public string UserName { get; set; }
        public string UserPass { get; set; }
        /// <summary>
        /// DepID is a short, so it ranges from -32768 to 32767.
        /// </summary>
        public short DepID { get; set; }
        public EnLoginResult LoginResult { get; set; }
        public DateTime RegisterDate { get; set; }

    }
}
