/*
 * Maps the Acc_UserInformation table, keyed by the Username string, so each username occupies at
 * most one row. Password and UserData are both required.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities;

/// <summary>
/// UserInformation
/// </summary>
[Table("Acc_UserInformation")]
public class UserInformation
{
    [Key] public string Username { get; set; }
    
    [Required] public string Password { get; set; }
    
    [Required] public string UserData { get; set; }
}
