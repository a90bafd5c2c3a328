/*
 * One part of a file upload, linked by FileId and ordered by Order, with its own retry and sent
 * state.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities;

public interface IUploadFilePart : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
{
    Int64 Order { get; set; }
    Guid FileId { get; set; }
    Int16 RetryCount { get; set; }
    Boolean IsSent { get; set; }
    DateTime NextTry { get; set; }
}
