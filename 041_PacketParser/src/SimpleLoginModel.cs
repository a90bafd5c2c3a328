using System.ComponentModel.DataAnnotations;

namespace PacketParser
{
    /// <summary>
    /// Both fields are required by data-annotation validation; the Password data type only affects
    /// how the field is shown.
    /// </summary>
    public class SimpleLoginModel
    {
        [Required]
        [DataType(DataType.Text)]
        public string Username { get; set; }
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
