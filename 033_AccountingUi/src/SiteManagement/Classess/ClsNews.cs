using AccountingUi.DataAccess.CmdEventArgs;
using AccountingUi.DataAccess.Commands_Old;
using AccountingUi.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DTO;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using AccountingUi.DataAccess;
using PacketParser.SiteManagementApiModel;
using AccountingUi.SiteManagement.ApiConsumers;
using PacketParser.Filters;
using PacketParser.MappingExtensions;

namespace AccountingUi.SiteManagement.Classess
{
    public class ClsNews
    {

        
    }
}
