/*
 * Declares ClsNews, a class that has no members in this code.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using AccountingUi.SiteManagement.ApiConsumers;
using PacketParser.Filters;

namespace AccountingUi.SiteManagement.Classess
{
    public class ClsNews
    {

        
    }
}
