/*
 * Maps a one-column table of words of up to 400 characters, with no key attribute declared.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities;

[Table("Acc_FullTextWords_temp")]
public class FullTextWords_temp 
{
    [MaxLength(400)]
    [Required]
    public string Word { get; set; } 
}
