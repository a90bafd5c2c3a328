/*
 * Maps Acc_UserInformation, keyed by the Username string, with required Password and UserData
 * columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities;

[Table("Acc_UserInformation")]
public class UserInformation
{
  [Key]
  public string Username { get; set; }
  [Required]
  public string Password { get; set; }
  [Required]
  public string UserData { get; set; }
}
