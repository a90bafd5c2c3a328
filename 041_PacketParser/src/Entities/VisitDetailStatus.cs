using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// State of one customer on a marketer's visit list (VisitDet.VisitST); a new row is not visited yet.
/// </summary>
public enum VisitDetailStatus : short
{
    [PersianName("ویزیت نشده")]
    NotVisit = 0,
}
