using Accounting.Classes;
using AccountingUi.DataAccess.Commands;
using PacketParser.Entities;

namespace AccountingUi.SiteManagement.Classess
{
    public class DataSourceModel
    {
    }
}
