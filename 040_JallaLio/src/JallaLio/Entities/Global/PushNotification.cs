/*
 * Maps one push notification row of Global_PushNotifications, with a required title and message, a
 * type, a source, a display count, and its date, expiry and modification dates. It also has an
 * optional HelperUri of at most 500 characters.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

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
    public DateTime Date { get; set; }
    public DateTime ExpireDate { get; set; }
    public DateTime ModifiedDate { get; set; }
    [MaxLength(500)]
    public string HelperUri { get; set; }
    /// <summary>
    /// The initializer is what makes a new instance start with Status true; DefaultValue only
    /// records that value as metadata.
    /// </summary>
    [DefaultValue(true)]
    public bool Status { get; set; } = true;
}
