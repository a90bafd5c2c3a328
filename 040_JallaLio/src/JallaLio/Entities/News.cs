/*
 * Maps a news item to the Acc_News table as plain columns; its only behavior comes from the
 * Serializable<INews> base and the INews contract.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_News")]
public class News : Serializable<INews>, INews
{
    #region database properties

    [Key] public Guid Guid { get; set; }

    public DateTime Modified { get; set; }
    public bool Status { get; set; }
    [Required] public string Category { get; set; }
    public DateTime DateM { get; set; }
    /// <summary>
    /// [Required] makes these text columns non-nullable, so saving a null fails; store an empty
    /// string when a field has no value.
    /// </summary>
    [Required]      public string FullContent { get; set; }
    [Required]      public string KeyWords    { get; set; }
    [Required]      public string MetaDescription { get; set; }
    [Required]      public string PicUrl       { get; set; }

    [Required]
    public string QuickText { get; set; }

    [Required]
    public string Title { get; set; }

    public NewsType Type { get; set; }

    #endregion
}
