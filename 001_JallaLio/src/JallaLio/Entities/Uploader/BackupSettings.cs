/*
 * Stores backup login options mapped to Acc_BackupSettings under an int key: required Username and
 * Password strings plus Startup, Zip and RememberMe flags.
 */
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Uploader
{
  [Table("Acc_BackupSettings")]
  public class BackupSettings : IBackupSettings
  {
    [System.ComponentModel.DataAnnotations.Key]
    public int Id { get; set; }
    [System.ComponentModel.DataAnnotations.Required]
    public string Username { get; set; }
    [System.ComponentModel.DataAnnotations.Required]
    public string Password { get; set; }
    public bool Startup { get; set; }
    public bool Zip { get; set; }
    public bool RememberMe { get; set; }
  }
}
