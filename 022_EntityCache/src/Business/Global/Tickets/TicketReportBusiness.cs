/*
 * Ticket row for lists and reports. The stored fields are filled by the data layer, and the
 * remaining properties derive display text and icon bytes from them on each read.
 */
using System;
using System.ComponentModel;
using EntityCache.Core;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Entities.Interfaces.Global.Tickets;

namespace EntityCache.Business.Global.Tickets;

public partial class TicketReportBusiness : ITicket

{
    public Guid Guid { get; set; }

    public TicketTargetEnum SourceType { get; set; }
    /// <summary>
    /// The display text comes from GetDisplay on the enum value and is recomputed on every read, as
    /// is PriorityForDisplay.
    /// </summary>
    public string SourceTypeForDisplay => SourceType.GetDisplay();

    public Guid SourceGuid { get; set; }
    public string SourceName { get; set; }

    public string Title { get; set; }
    public int Number { get; set; }

    public DateTime DateM { get; set; }


    /// <summary>
    /// The date text is computed from DateM on each read by Calendar.MiladiToShamsi. Time uses
    /// ToShortTimeString, so its format follows the current culture.
    /// </summary>
    public string DateSh => Calendar.MiladiToShamsi(DateM);


    public string Time => DateM.ToShortTimeString();


    public string Description { get; set; }

    public Guid PartGuid { get; set; }
    public Guid? CashierGuid { get; set; }

    public string PartName { get; set; }

    public short StatusId { get; set; }

    public string StatusName { get; set; }

    public Guid? ReferenceGuid { get; set; }


    public Priority Priority { get; set; }
    public string PriorityForDisplay => Priority.GetDisplay();

    public DateTime Modified { get; set; }

    public bool Status { get; set; }


    public bool IsChecked { get; set; }


    public ServerStatusForClient ServerStatus { get; set; }


    /// <summary>
    /// Each icon getter returns whatever ImageResourceManager holds at that moment, so every row
    /// shows the same images.
    /// </summary>
    public byte[] StatusImage => ImageResourceManager.TicketStatusImage;

    public byte[] SeeImage => ImageResourceManager.TicketSeeImage;

    public byte[] AnswerImage => ImageResourceManager.TicketAnswerImage;

    public byte[] DeleteImage => ImageResourceManager.TicketDeleteImage;
}
