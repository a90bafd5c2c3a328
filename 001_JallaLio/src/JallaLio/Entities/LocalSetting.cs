/*
 * Stores string key/value pairs in Acc_LocalSetting, keyed by a caller-supplied Key. Both columns
 * are required, so each key holds one non-null value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;

namespace JallaLio.Entities;

[Table("Acc_LocalSetting")]
public class LocalSetting : Serializable<LocalSetting>
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    [Required]
    public string Key { get; set; }
    [Required]
    public string Value { get; set; }
}
