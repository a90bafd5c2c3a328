/*
 * Maps a Global_PushNotifications row with a required title and message, a display count, a source
 * and validity dates; ModifiedDate is a plain value with no clamp.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;

namespace JallaLio.Entities.Global;

[Table("Global_PushNotifications")]
public class PushNotification : IPushNotification
{
    [Key]
    public Guid Guid { get; set; }

    [Required]
    public string Message { get; set; }

    [Required]
    public string Title { get; set; }

    public EnPushNotificationType Type { get; set; }

    public short DisplayCount { get; set; }

    public ENSource Source { get; set; }

    /// <summary>
    /// The initializer makes new instances active; the attribute records the same default as
    /// metadata.
    /// </summary>
    [DefaultValue(true)]
    public bool Status { get; set; } = true;
    public DateTime Date { get; set; }
    public DateTime ExpireDate { get; set; }
    public DateTime ModifiedDate { get; set; }
    [MaxLength(500)]
    public string HelperUri { get; set; }
}
