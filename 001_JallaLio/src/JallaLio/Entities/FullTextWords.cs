/*
 * Maps each distinct word to Acc_FullTextWords. Its collections are navigation properties from a
 * word to its rows in each of the eight IxProductT*Field index types and in IxCustomerAllFields.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Indexes;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_FullTextWords")]
public class FullTextWords : IFullTextWord
{
    /// <summary>
    /// Required but neither the key nor generated by the database, so whoever inserts a word must
    /// assign this number.
    /// </summary>
    [Required]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public int Id { get; set; } 
    
    /// <summary>
    /// The word text itself is the key, so two rows cannot hold the same word, and the
    /// 400-character cap also bounds the key column.
    /// </summary>
    [MaxLength(400)]
    [Required]
    [Key]
    public string Word { get; set; } 


    /// <summary>
    /// Foreigns
    /// </summary>


    public  ICollection<IxProductT1Field> IxProductT1Field { get; set; }

    public  ICollection<IxProductT2Field> IxProductT2Field { get; set; }

    public  ICollection<IxProductT3Field> IxProductT3Field { get; set; }

    public  ICollection<IxProductT4Field> IxProductT4Field { get; set; }

    public  ICollection<IxProductT5Field> IxProductT5Field { get; set; }

    public  ICollection<IxProductT6Field> IxProductT6Field { get; set; }

    public  ICollection<IxProductT7Field> IxProductT7Field { get; set; }

    public  ICollection<IxProductT8Field> IxProductT8Field { get; set; }

    public  ICollection<IxCustomerAllFields> IxCustomerAllFields { get; set; }
}
