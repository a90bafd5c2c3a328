/*
 * Request model that carries a department id, a key name and a DateTime as plain settable
 * properties, with no validation or logic.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace PacketParser.DepartmentApiModel
{
    public class ApplicationSettingsRequestModel
    {
        public short DepId { get; set; }
        public string KeyName { get; set; }
        public DateTime DateTime { get; set; }
    }
}
