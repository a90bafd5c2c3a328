/*
 * Tags a record kind by number, with a short backing type. Values run 0 to 52 with gaps: 13 and 24
 * to 34 are unused. Many names match PacketType members but with other numbers (Product is 1 here
 * and 3 there), so converting between the two by number lands on the wrong member.
 */
namespace PacketParser.Entities;

public enum LogPartEnum : short
{
    None = 0,
    Product = 1,
    ProductGroup = 2,
    ProductVahed = 3,
    Customer = 4,
    CustomerGroup = 5,
    CustomerTitle = 6,
    Depot = 7,
    ProductAnbarRelation = 8,
    HesabTree = 9,
    User = 10,
    GardeshTafsili = 11,
    Settings = 12,
    ContactUs = 14,
    HyperLink = 15,
    News = 16,
    FileInformations = 17,
    Reception = 18,
    Pardakht = 19,
    Order = 20,
    Delivery = 21,
    Barcode = 22,
    Gps = 23,
    Ticket = 35,
    TicketDet = 36,
    TicketPart = 37,
    TicketStatus = 38,
    Desc = 39,
    AghsatAshkhas = 40,
    AghsatShakhsi = 41,
    ViewCheckM = 42,
    ViewCheckSh = 43,
    TafsilGroup = 44,
    CallingLog = 45,
    LastPrice = 46,
    Tafsil = 47,
    Moein = 48,
    Kol = 49,
    ProductAttribute = 50,
    UserLog = 51,
    CashierLog = 52

}
