/*
 * Report kinds numbered from Sood at 101. The rest take 102 to 111 by position, so reordering or
 * inserting members changes their values.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum RPTCustReportType : short
    {
        Sood = 101,
        GardesheQT,
        GardesheDec,
        SellQT,
        SellDec,
        BuyQT,
        BuyDec,
        BSellQT,
        BSellDec,
        BBuyQT,
        BBuyDec
    }
}
